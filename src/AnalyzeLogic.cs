/*
 * Turns game events from the shared event manager into Google Analytics event hits. Init
 * subscribes one static handler per event type. Each handler picks a category and an action
 * constant from GameConfig, sometimes by switching on the GameType carried in the event. It then
 * hands them to LogEvent, which builds an EventHitBuilder and sends it through GoogleAnalyticsV4.
 * Init must run once AppMgr.Instance.EventMgr exists, or no hits are sent. Handlers that switch on
 * GameType send nothing for modes they do not list rather than log a wrong action.
 */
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
        LogEvent(GameConfig.AnalyzeCategory_HomeScreen, GameConfig.AnalyzeAction_ClickRanking);
    }

    static void OnShowAc(IEventData obj)
    {
        LogEvent(GameConfig.AnalyzeCategory_HomeScreen, GameConfig.AnalyzeAction_ClickAchievement);
    }

    static void OnShowSetting(IEventData obj)
    {
        LogEvent(GameConfig.AnalyzeCategory_HomeScreen, GameConfig.AnalyzeAction_ClickSetting);
    }

    static void OnShowRewardAd(IEventData obj)
    {
        LogEvent(GameConfig.AnalyzeCategory_HomeScreen, GameConfig.AnalyzeAction_ClickRewardAd);
    }

    static void OnShowShop(IEventData obj)
    {
        LogEvent(GameConfig.AnalyzeCategory_HomeScreen, GameConfig.AnalyzeAction_ClickStore);
    }

    static void OnChangeTrail(IEventData obj)
    {
        LogEvent(GameConfig.AnalyzeCategory_HomeScreen, GameConfig.AnalyzeAction_ClickChangeTrail);
    }

    /// <summary>
    /// Casts directly, so the StartGame event must carry a ParamEvent&lt;GameType&gt;; any other
    /// event type throws InvalidCastException. A mode other than Infinite, LimitTime or Item
    /// returns without logging.
    /// </summary>
    static void OnStartGame(IEventData obj)
    {
        ParamEvent<GameType> modeEvent = (ParamEvent<GameType>)obj;
        string label;
        switch (modeEvent.GetParam())
        {
            case GameType.Infinite:
                label = GameConfig.AnalyzeAction_ClickEndlessMode;
                break;
            case GameType.LimitTime:
                label = GameConfig.AnalyzeAction_ClickLimitTimeMode;
                break;
            case GameType.Item:
                label = GameConfig.AnalyzeAction_ClickItemMode;
                break;
            default:
                return;
        }
        LogEvent(GameConfig.AnalyzeCategory_HomeScreen, label);
    }


    //限时模式界面维点击重试，退出
    static void OnRetry(IEventData obj)
    {
        // Only LimitTime and Item retries are logged; an Infinite respawn, for example, reaches
        // the default branch and sends nothing. Init wires this to PlayerImmediateSpawn, so each
        // immediate respawn in those modes counts as a retry.
        ParamEvent<GameType> modeEvent = (ParamEvent<GameType>)obj;
        string action;
        switch (modeEvent.GetParam())
        {
            case GameType.LimitTime:
                action = GameConfig.AnalyzeAction_ClickLimitTimeRetry;
                break;
            case GameType.Item:
                action = GameConfig.AnalyzeAction_ClickItemRetry;
                break;
            default:
                return;
        }
        LogEvent(GameConfig.AnalyzeCategory_GameModeScreen, action);
    }

    /// <summary>
    /// Shares PlayerForceExitLimitTimeGame with LimitTimeGameLogic; only LimitTime and Item exits
    /// produce a hit.
    /// </summary>
    static void OnForceExit(IEventData obj)
    {
        ParamEvent<GameType> modeEvent = (ParamEvent<GameType>)obj;
        string action;
        switch (modeEvent.GetParam())
        {
            case GameType.LimitTime:
                action = GameConfig.AnalyzeAction_ClickLimitTimeExit;
                break;
            case GameType.Item:
                action = GameConfig.AnalyzeAction_ClickItemExit;
                break;
            default:
                return;
        }
        LogEvent(GameConfig.AnalyzeCategory_GameModeScreen, action);
    }

    //点击排行榜
    static void OnClickLeaderboard(IEventData obj)
    {
        // Unlike retry and exit, all three modes map to a ranking action here; other values are
        // dropped.
        ParamEvent<GameType> modeEvent = (ParamEvent<GameType>)obj;
        string action;
        switch (modeEvent.GetParam())
        {
            case GameType.Infinite:
                action = GameConfig.AnalyzeAction_ClickEndlessRanking;
                break;
            case GameType.LimitTime:
                action = GameConfig.AnalyzeAction_ClickLimitTimeRanking;
                break;
            case GameType.Item:
                action = GameConfig.AnalyzeAction_ClickItemRanking;
                break;
            default:
                return;
        }
        LogEvent(GameConfig.AnalyzeCategory_RankingScreen, action);
    }

    //购买产品事件
    static void OnBuySkin(IEventData obj)
    {
        // The skin id travels as the event value, widened from int to long for LogEvent's value
        // parameter.
        int id = ((ParamEvent<int>)obj).GetParam();
        LogEvent(GameConfig.AnalyzeCategory_StoreScreen, GameConfig.AnalyzeAction_ClickBuySkin, GameConfig.AnalyzeLable_BuySkinId, id);
    }

    /// <summary>
    /// Analytics values must be numeric, so the store product id string is parsed as a long, and an
    /// id with non-digit characters logs a warning and sends nothing. For example, ProductId "1001"
    /// is sent as value 1001.
    /// </summary>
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
        LogEvent(GameConfig.AnalyzeCategory_StoreScreen, GameConfig.AnalyzeAction_ClickBuyGold, GameConfig.AnalyzeLable_BuyGoldId, id);
    }


    /// <summary>
    /// Subscribes every handler once. ShowControlSelect counts as opening settings, and
    /// PlayerImmediateSpawn counts as a retry.
    /// </summary>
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

    /// <summary>
    /// The label is added only when non-empty and the value only when supplied, so the two-argument
    /// form sends just category and action. The setters chain because each returns the builder.
    /// </summary>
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
