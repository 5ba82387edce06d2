/*
 * Relays best-score changes to the leaderboard. A UserBestScore event carries a GameType and a
 * float score; the handler looks up the matching leaderboard id in GameConfig.LeaderBoardIdMap and
 * requeues the pair as UpdateLeaderboardScore, which SdkLogic submits.
 */
using UnityEngine;

public static class LeaderboardLogic {
    /// <summary>
    /// On any best score change.
    /// post to leaderboard.
    /// </summary>
    /// <param name="obj"></param>
    static void OnBestScoreChange(IEventData obj)
    {
        ParamListEvent pEvent = obj as ParamListEvent;
        GameType type = pEvent.GetParam<GameType>(0);
        // This indexer lookup throws KeyNotFoundException for a GameType with no entry.
        string leaderBoardId = GameConfig.LeaderBoardIdMap[type];
        float value = pEvent.GetParam<float>(1);
        ///上传成绩到 google play
        AppMgr.Instance.EventMgr.QueueEvent(new ParamListEvent(EventEnums.UpdateLeaderboardScore, leaderBoardId, value));
    }

    public static void Init()
    {
        AppMgr.Instance.EventMgr.AddListener(EventEnums.UserBestScore, OnBestScoreChange);
    }
}
