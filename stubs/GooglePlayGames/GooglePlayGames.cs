// Stand-in for the Google Play Games plugin (GooglePlayGames, GooglePlayGames.BasicApi): not
// rebuilt. Activate puts a local platform behind Social: sign-in succeeds for a local player,
// reported scores and achievements are kept in memory and loaded back, and the Google screens print
// what is kept.
using System;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardStart { TopScores, PlayerCentered }
    public enum LeaderboardCollection { Public, Social }
    public enum LeaderboardTimeSpan { Daily, Weekly, AllTime }

    public class LeaderboardScoreData
    {
        public string Title { get; internal set; }
        public IScore[] Scores { get; internal set; }
    }
}

namespace GooglePlayGames
{
    public struct PlayGamesClientConfiguration
    {
        public class Builder { public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); } }
    }

    public class PlayGamesPlatform : Local
    {
        static PlayGamesPlatform instance;
        public static bool DebugLogEnabled { get; set; }
        public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }

        static PlayGamesPlatform() { EngineLoop.Unloaded += () => instance = null; }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { instance = new PlayGamesPlatform(); }
        public static PlayGamesPlatform Activate() { Social.Active = Instance; return Instance; }
        public void SignOut() { ((LocalUser)localUser).authenticated = false; }

        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            ReportProgress(achievementID, steps, callback);
        }

        public void LoadAchievements(Action<IAchievement[]> callback) { callback(achievements.Values.Cast<IAchievement>().ToArray()); }
        public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback) { callback(achievements.Values.Cast<IAchievementDescription>().ToArray()); }

        public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection,
            LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            var own = ScoreOf(leaderboardId);
            // start, rowCount, collection and timeSpan are ignored, and the list holds at most the
            // local player's own score at rank 1, where the plugin returns the leaderboard's rows.
            var list = own == null ? new IScore[0] : new IScore[] { new Score { leaderboardID = leaderboardId, userID = localUser.id, value = own.Value, rank = 1 } };
            callback(new LeaderboardScoreData { Title = leaderboardId, Scores = list });
        }
    }
}
