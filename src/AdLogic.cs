using UnityEngine;

/// <summary>
/// Creates the ad layer and joins it to the views' events: a ShowRewardAd request plays a rewarded
/// video and answers RewardAdShowed with the request's stage (1 menu reward, 2 doubled result), and
/// the "no rating prompt" decision after a result shows an interstitial unless ads were removed.
/// </summary>
public static class AdLogic
{
    static AdmobSdk _admobSdk;
    static int _rewardStage;

    public static void Init()
    {
        _admobSdk = new AdmobSdk();
        _admobSdk.Init("{\"InterstitialAd\":\"" + GameConfig.AdmobInterPid + "\"}");
        _admobSdk.OnRewardedAdLoaded += OnRewardedAdLoaded;
        _admobSdk.OnRewardedAd += OnRewardedAd;
        _admobSdk.OnRewardedAdClosed += OnRewardedAdClosed;
        _admobSdk.OnInterAdClosed += OnInterAdClosed;

        IEventMgr em = AppMgr.Instance.EventMgr;
        em.AddListener(EventEnums.ShowRewardAd, OnShowRewardAd);
        em.AddListener(EventEnums.NoResultRating, OnShowInterstitialAd);

        // The rewarded video loads once Vungle has started; the interstitial loads now.
        _admobSdk.LoadInterstitialAd(GameConfig.AdmobInterPid);
    }

    static void OnShowRewardAd(IEventData obj)
    {
        _rewardStage = (obj as ParamEvent<int>).GetParam();
        _admobSdk.ShowRewardAd(GameConfig.AdmobRewardPid);
    }

    static void OnShowInterstitialAd(IEventData obj)
    {
        if (GameData.NoAds)
        {
            return;
        }
        _admobSdk.ShowInterstitialAd(GameConfig.AdmobInterPid);
    }

    static void OnRewardedAdLoaded()
    {
        AppMgr.Instance.EventMgr.QueueSimpleEvent(EventEnums.RewardAdLoaded);
    }

    static void OnRewardedAd()
    {
        AppMgr.Instance.EventMgr.QueueEvent(new ParamEvent<int>(EventEnums.RewardAdShowed, _rewardStage));
    }

    static void OnRewardedAdClosed()
    {
        AppMgr.Instance.EventMgr.QueueSimpleEvent(EventEnums.RewardAdClosed);
        _admobSdk.LoadRewardAd(GameConfig.AdmobRewardPid);
    }

    static void OnInterAdClosed()
    {
        AppMgr.Instance.EventMgr.QueueSimpleEvent(EventEnums.CloseInterstitialAd);
        _admobSdk.LoadInterstitialAd(GameConfig.AdmobInterPid);
    }
}
