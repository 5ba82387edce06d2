using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turns the progress that GameData reports (best score, total kills, coins won, skins owned) into
/// unlock requests for the achievements whose threshold it crosses, and pays a claimed reward once.
/// </summary>
public static class AchievementLogic
{
    public static void Init()
    {
        IEventMgr em = AppMgr.Instance.EventMgr;
        em.AddListener(EventEnums.UserBestScore, OnBestScore);
        em.AddListener(EventEnums.UserTotalKill, OnTotalKill);
        em.AddListener(EventEnums.GameWinTotalCoin, OnWinCoin);
        em.AddListener(EventEnums.GetSkinNum, OnSkinNum);
        em.AddListener(EventEnums.GetAcReward, OnGetAcReward);
    }

    static void OnBestScore(IEventData obj)
    {
        ParamListEvent pEvent = obj as ParamListEvent;
        Unlock(GameConfig.ScoreAchievementMap[pEvent.GetParam<GameType>(0)], pEvent.GetParam<float>(1), pEvent.GetParam<float>(2));
    }

    static void OnTotalKill(IEventData obj)
    {
        ParamListEvent pEvent = obj as ParamListEvent;
        Unlock(GameConfig.TotalKillAchievementMap[pEvent.GetParam<GameType>(0)], pEvent.GetParam<int>(1), pEvent.GetParam<int>(2));
    }

    static void OnWinCoin(IEventData obj)
    {
        ParamListEvent pEvent = obj as ParamListEvent;
        Unlock(GameConfig.CoinAchievementList, pEvent.GetParam<int>(0), pEvent.GetParam<int>(1));
    }

    static void OnSkinNum(IEventData obj)
    {
        ParamListEvent pEvent = obj as ParamListEvent;
        Unlock(GameConfig.SkinAchievementList, pEvent.GetParam<int>(0), pEvent.GetParam<int>(1));
    }

    /// <summary>
    /// Asks to unlock every achievement whose Require lies above the old value and within the new.
    /// </summary>
    static void Unlock(List<AchievementConfig> configs, float newValue, float oldValue)
    {
        for (int i = 0; i < configs.Count; i++)
        {
            if (oldValue < configs[i].Require && configs[i].Require <= newValue)
            {
                AppMgr.Instance.EventMgr.QueueEvent(new ParamEvent<AchievementConfig>(EventEnums.UnlockAcheivement, configs[i]));
            }
        }
    }

    static void OnGetAcReward(IEventData obj)
    {
        string acId = (obj as ParamEvent<string>).GetParam();
        AchievementConfig config;
        if (!GameConfig.AllAchievementConfigMap.TryGetValue(acId, out config))
        {
            return;
        }
        AchievementRewardData rewardData = GameData.UserAcRewardData;
        bool claimed;
        if (rewardData.RewardMap.TryGetValue(acId, out claimed) && claimed)
        {
            return;
        }
        rewardData.RewardMap[acId] = true;
        // Assigned again so that the claim is saved.
        GameData.UserAcRewardData = rewardData;
        GameData.Coins += config.RewardCoin;
        AppMgr.Instance.EventMgr.QueueEvent(new ParamEvent<string>(EventEnums.GetAcRewardSuccess, acId));
    }
}
