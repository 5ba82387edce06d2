// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms): a local platform
// whose player signs in at once and whose reported scores and achievements are kept in memory and
// loaded back. The Play Games stand-in puts its platform behind Social.Active.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile { string userName { get; } string id { get; } }
    public interface ILocalUser : IUserProfile { void Authenticate(Action<bool> callback); bool authenticated { get; } }
    public interface IScore { string leaderboardID { get; } long value { get; } string userID { get; } int rank { get; } }
    public interface IAchievement { string id { get; } double percentCompleted { get; } bool completed { get; } }
    public interface IAchievementDescription { string id { get; } string title { get; } string achievedDescription { get; } }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }

    public class LocalUser : ILocalUser
    {
        public string userName { get { return "Player"; } }
        public string id { get { return "local-player"; } }
        public bool authenticated { get; set; }
        public void Authenticate(Action<bool> callback) { authenticated = true; if (callback != null) callback(true); }
    }

    public class Score : IScore
    {
        public string leaderboardID { get; set; }
        public long value { get; set; }
        public string userID { get; set; }
        public int rank { get; set; }
    }

    public class Achievement : IAchievement, IAchievementDescription
    {
        public string id { get; set; }
        public double percentCompleted { get; set; }
        public bool completed { get { return percentCompleted >= 100; } }
        public string title { get { return id; } }
        public string achievedDescription { get { return id; } }
    }

    /// <summary>The local platform: keeps what the game reports for the signed-in player.</summary>
    public class Local : ISocialPlatform
    {
        readonly LocalUser user = new LocalUser();
        protected readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        protected readonly Dictionary<string, Achievement> achievements = new Dictionary<string, Achievement>();
        public ILocalUser localUser { get { return user; } }
        public long? ScoreOf(string board) { long s; return scores.TryGetValue(board, out s) ? s : (long?)null; }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = user.authenticated;
            if (ok && (!scores.ContainsKey(board) || scores[board] < score)) scores[board] = score;
            if (callback != null) callback(ok);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            bool ok = user.authenticated;
            if (ok)
            {
                Achievement a;
                if (!achievements.TryGetValue(achievementID, out a)) achievements[achievementID] = a = new Achievement { id = achievementID };
                a.percentCompleted = Math.Max(a.percentCompleted, progress);
            }
            if (callback != null) callback(ok);
        }

        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            callback(userIDs.Where(i => i == user.id).Select(i => (IUserProfile)user).ToArray());
        }

        public void ShowAchievementsUI()
        {
            Console.WriteLine("[achievements] " + string.Join(", ", achievements.Values.Select(a => a.id + (a.completed ? " (unlocked)" : ""))));
        }

        public void ShowLeaderboardUI()
        {
            Console.WriteLine("[leaderboards] " + string.Join(", ", scores.Select(s => s.Key + ": " + s.Value)));
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        static ISocialPlatform active;
        /// <summary>
        /// Unlike Unity, this stub clears the active platform whenever EngineLoop.Unloaded fires.
        /// The next use of Active then builds a new Local whose user is signed out and whose scores
        /// and achievements are empty.
        /// </summary>
        static Social() { EngineLoop.Unloaded += () => active = null; }
        /// <summary>
        /// When nothing has been set, this stub always falls back to Local, while Unity picks a
        /// platform that suits the runtime.
        /// </summary>
        public static ISocialPlatform Active { get { return active ?? (active = new Local()); } set { active = value; } }
        public static ILocalUser localUser { get { return Active.localUser; } }
        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
        public static void ReportProgress(string id, double progress, Action<bool> callback) { Active.ReportProgress(id, progress, callback); }
        public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) { Active.LoadUsers(userIDs, callback); }
        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
        public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
    }
}
