using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using DG.Tweening;

//发送GA事件

public static class AnalyzeLogic
{
    //主界面
    static void OnShowRank(IEventData obj)
    {
        LogEvent("HomeScreen", "ClickRanking");
    }

    static void OnShowAc(IEventData obj)
    {
        LogEvent("HomeScreen", "ClickAchievement");
    }

    static void OnShowSetting(IEventData obj)
    {
        LogEvent("HomeScreen", "ClickSetting");
    }

    static void OnShowRewardAd(IEventData obj)
    {
        LogEvent("HomeScreen", "ClickRewardAd");
    }

    static void OnShowShop(IEventData obj)
    {
        LogEvent("HomeScreen", "ClickStore");
    }

    static void OnChangeTrail(IEventData obj)
    {
        LogEvent("HomeScreen", "ClickChangeTrail");
    }

    static void OnStartGame(IEventData obj)
    {
        ParamEvent<GameType> modeEvent = (ParamEvent<GameType>)obj;
        string label;
        switch (modeEvent.GetParam())
        {
            case GameType.Infinite:
                label = "ClickEndlessMode";
                break;
            case GameType.LimitTime:
                label = "ClickLimitTimeMode";
                break;
            case GameType.Item:
                label = "ClickItemMode";
                break;
            default:
                return;
        }
        LogEvent("HomeScreen", label);
    }


    //限时模式界面维点击重试，退出
    static void OnRetry(IEventData obj)
    {
        ParamEvent<GameType> modeEvent = (ParamEvent<GameType>)obj;
        string action;
        switch (modeEvent.GetParam())
        {
            case GameType.LimitTime:
                action = "ClickLimitTimeRetry";
                break;
            case GameType.Item:
                action = "ClickItemRetry";
                break;
            default:
                return;
        }
        LogEvent("GameModeScreen", action);
    }

    static void OnForceExit(IEventData obj)
    {
        ParamEvent<GameType> modeEvent = (ParamEvent<GameType>)obj;
        string action;
        switch (modeEvent.GetParam())
        {
            case GameType.LimitTime:
                action = "ClickLimitTimeExit";
                break;
            case GameType.Item:
                action = "ClickItemExit";
                break;
            default:
                return;
        }
        LogEvent("GameModeScreen", action);
    }

    //点击排行榜
    static void OnClickLeaderboard(IEventData obj)
    {
        ParamEvent<GameType> modeEvent = (ParamEvent<GameType>)obj;
        string action;
        switch (modeEvent.GetParam())
        {
            case GameType.Infinite:
                action = "ClickEndlessRanking";
                break;
            case GameType.LimitTime:
                action = "ClickLimitTimeRanking";
                break;
            case GameType.Item:
                action = "ClickItemRanking";
                break;
            default:
                return;
        }
        LogEvent("RankingScreen", action);
    }

    //购买产品事件
    static void OnBuySkin(IEventData obj)
    {
        int id = ((ParamEvent<int>)obj).GetParam();
        LogEvent("StoreScreen", "ClickBuySkin", "BuySkinId", id);
    }

    static void OnPaySuccess(IEventData obj)
    {
        ProductData product = ((ParamEvent<ProductData>)obj).GetParam();
        long id;
        bool success = long.TryParse(product.ProductId, out id);
        if (!success)
        {
            Debug.LogWarning("Product Id is not number cant send To Ga");
            return;
        }
        LogEvent("StoreScreen", "ClickBuyGold", "BuyGoldId", id);
    }


    public static void Init()
    {
        IEventMgr em = AppMgr.Instance.EventMgr;
        //GA
        em.AddListener(EventEnums.ShowRankView, OnShowRank);
        em.AddListener(EventEnums.StartGame, OnStartGame);
        em.AddListener(EventEnums.ClickChangeTrail, OnChangeTrail);
        em.AddListener(EventEnums.ShowShopMenu, OnShowShop);
        em.AddListener(EventEnums.ShowRewardAd, OnShowRewardAd);
        em.AddListener(EventEnums.ShowControlSelect, OnShowSetting);
        em.AddListener(EventEnums.ShowAcheivement, OnShowAc);
        em.AddListener(EventEnums.BuySkinSuccess, OnBuySkin);
        em.AddListener(EventEnums.PaySuccess, OnPaySuccess);
        em.AddListener(EventEnums.PlayerForceExitLimitTimeGame, OnForceExit);

        em.AddListener(EventEnums.PlayerImmediateSpawn, OnRetry);
        em.AddListener(EventEnums.ClickLeaderboard, OnClickLeaderboard);
    }

    public static void LogEvent(string category, string action, string label = null, long? value = null)
    {
        EventHitBuilder builder = new EventHitBuilder();
        builder.SetEventCategory(category).SetEventAction(action);
        if (!string.IsNullOrEmpty(label))
        {
            builder.SetEventLabel(label);
        }
        if (value.HasValue)
        {
            builder.SetEventValue(value.Value);
        }
        Debug.Log("New GA Event:" + category + "-" + action);
        GoogleAnalyticsV4.instance.LogEvent(builder);
    }
}
