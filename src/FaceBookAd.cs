/*
 * Shows Facebook Audience Network banner and interstitial ads. Init maps the banner and
 * interstitial keys to their show methods, which ShowAd passes with its JSON to
 * AdUtils.TypeShowAd. It also creates a GameObject carrying the AdHandler that every ad here is
 * bound to, so Init must run before any load or show. Interstitials are requested with
 * LoadInterstitialAd and later shown, with _adLoadedNotShow marking a pending or unshown ad so
 * repeat loads are skipped. Callers learn of load results through OnInterstitialAdLoad and of
 * closing through OnAdClosed.
 */
using System;
using System.Collections.Generic;
using AudienceNetwork;
using UnityEngine;

///Facebook的广告
public class FaceBookAd : IAdMgr
{
    /// <summary>
    /// Set when a load starts and cleared when the ad is shown, fails or is closed. While it is set
    /// and an ad exists, LoadInterstitialAd does nothing.
    /// </summary>
    private bool _adLoadedNotShow;

    private AdHandler _eventHandler;

    private Dictionary<string, Action<string>> _handlerMap;
    private InterstitialAd _interstitialAd;

    public event Action<bool> OnInterstitialAdLoad;
    public event Action OnAdClosed;

    public void Init(string adInitParameter)
    {
        _handlerMap = new Dictionary<string, Action<string>>
        {
            { AppConst.BannerAdKey, ShowBannerAd },
            { AppConst.InterstitialAdKey, ShowInterstitialAd }
        };

        // One handler object is shared by every ad created by this instance.
        _eventHandler = new GameObject("FaceBookEventHandler").AddComponent<AdHandler>();
    }

    public void ShowInterstitialAd(string pId)
    {
        // The field is null before any load and after a failure or a close of the current ad.
        if (_interstitialAd != null)
        {
            _interstitialAd.Show();
            // Clearing the flag lets the next LoadInterstitialAd request a fresh ad while this one
            // is on screen.
            _adLoadedNotShow = false;
        }
    }

    public void ShowNativeAd(string pId)
    {
        
    }

    public void ShowBannerAd(string pId)
    {
        try
        {
            // Each call builds a new banner view, which shows itself once its own load completes.
            var adView = new AdView(pId, AdSize.BANNER_HEIGHT_50);
            adView.SetHandler(_eventHandler);
            Debug.Log("Facebook Banner Ad:" +adView.PlacementId);

            // Set delegates to track ad lifecycle events.
            adView.AdViewDidLoad = (delegate
            {
                // Show is called only from the load callback, once the view has content to
                // display.
                if (adView.Show(100d))
                    Debug.Log("banner ad show success");
                else
                    Debug.Log("banner ad show fail");
            });
            adView.AdViewDidFailWithError = delegate (string error)
            {
                Debug.Log("Ad view failed to load with error: " + error);
            };
            adView.AdViewWillLogImpression = delegate
            {
                Debug.Log("Ad view logged impression.");
            };
            adView.AdViewDidClick = delegate
            {
                Debug.Log("Ad view clicked.");
            };
            adView.AdViewDidFinishClick = delegate {
                Debug.Log("Ad view FinishClick.");
            };

                // Initiate a request to load an ad.
            adView.LoadAd();
        }
        catch (System.Exception e)
        {
            Debug.LogWarning("facebook adview error:");
            Debug.LogWarning(e);
            // Rethrown after logging, so the caller still sees the failure.
            throw;
        }
    }

    public void ShowRewardAd(string pId)
    {
        
    }

    public void ShowAd(string adParameterJson, Action<object> onAdShowed)
    {
        // TypeShowAd picks the show method from _handlerMap. A false result is only logged.
        if (!AdUtils.TypeShowAd(adParameterJson, _handlerMap))
            Debug.LogWarning("FaceBook Ad Error");
    }

    public void LoadInterstitialAd(string pId)
    {
		Debug.Log("load facebook interstital");
        // Skips while an ad is loading or loaded but unshown. Once shown, failed or closed, a new
        // ad is requested.
        if (_interstitialAd != null && _adLoadedNotShow)
            return;
        _adLoadedNotShow = true;

        _interstitialAd = new InterstitialAd(pId);
        // The local copy lets the close callback dispose its own ad even after the field points to
        // a newer one.
        var interstitialAd = _interstitialAd;
        _interstitialAd.SetHandler(_eventHandler);
        _interstitialAd.InterstitialAdDidLoad = delegate
        {
			if(OnInterstitialAdLoad != null) OnInterstitialAdLoad.Invoke(true);
            Debug.Log("Interstitial ad loaded.");
        };
        _interstitialAd.InterstitialAdDidFailWithError = delegate (string error)
        {
			if(OnInterstitialAdLoad != null) OnInterstitialAdLoad.Invoke(false);
            // Frees the failed ad and resets the state so the next load starts over.
            _interstitialAd.Dispose();
            _interstitialAd = null;
            _adLoadedNotShow = false;
            Debug.Log("Interstitial ad failed to load with error: " + error);
        };
        _interstitialAd.InterstitialAdWillLogImpression = delegate {
            Debug.Log("Interstitial ad logged impression.");
        };
        _interstitialAd.InterstitialAdDidClick = delegate {
            Debug.Log("Interstitial ad clicked.");
        };
        _interstitialAd.InterstitialAdDidClose = delegate {
            // OnAdClosed fires before the closed ad is disposed. The field is cleared only while it
            // still holds that ad, not a newer one loading.
            if (OnAdClosed != null) OnAdClosed.Invoke();
                interstitialAd.Dispose();
                if (_interstitialAd == interstitialAd)
                {
                    _interstitialAd = null;
                    _adLoadedNotShow = false;
                }
        };

        // Initiate a request to load an ad.
        _interstitialAd.LoadAd();
    }
}
