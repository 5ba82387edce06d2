/*
 * Covers the services around a round: rewarded and interstitial ads, achievements, leaderboards,
 * Facebook login with friends and challenges, and remote config. Facebook data comes from a JSON
 * file written by WriteGraph and named in the FACEBOOK_GRAPH environment variable. PlayWithGraph
 * wraps a session so that the variable is cleared and the files are deleted even when a step
 * fails. Round plays one scripted game through to the result screen, and several tests build on
 * it. Remote config is answered by a one-shot TCP listener that HttpClient reaches through its
 * default proxy, which is put back afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

/// <summary>Ads, achievements, leaderboards, sign-in, Facebook, friends' challenges and remote config.</summary>
public class ServiceTests
{
    static Player Local { get { return Play.GameField<Player>("LocalPlayer"); } }

    static void Round(Play play)
    {
        // The same square path as the round tests' loop, but it starts two frames after the click.
        play.Do("click StartGameBtn", "frames 2", "send Game UIMoveRight", "wait 1.2", "send Game UIMoveDown", "wait 1.2",
            "send Game UIMoveLeft", "wait 1.3", "send Game UIMoveUp", "wait 0.8");
        // DieAtTheEdge ends the round, and eight seconds bring up the result screen with its coin
        // total.
        play.DieAtTheEdge();
        play.Do("wait 8");
    }

    /// <summary>A Facebook graph file with the player and six friends (or more), named by FACEBOOK_GRAPH;
    /// the photos are the file itself unless another is named.</summary>
    static string WriteGraph(int count = 6, string photoPath = null)
    {
        // A new GUID for each file keeps repeated runs from sharing one graph.
        var path = Path.Combine(Path.GetTempPath(), "graph-" + Guid.NewGuid().ToString("N") + ".json");
        // Without a photo path, every picture URL points at the graph file itself.
        var photo = "file://" + (photoPath ?? path);
        // The six fixed names come first, then Friend6, Friend7 and so on; Take trims the list to
        // count, so 0 gives an empty data array and 45 gives the six names plus Friend6 to
        // Friend44, with ids f0 to f44.
        var friends = string.Join(",", new[] { "Ana", "Bo", "Cy", "Di", "Ed", "Flo" }.Concat(Enumerable.Range(6, Math.Max(0, count - 6)).Select(i => "Friend" + i)).Take(count).Select((n, i) =>
            "{\"id\":\"f" + i + "\",\"name\":\"" + n + "\",\"picture\":{\"data\":{\"url\":\"" + photo + "\"}}}"));
        // The keys follow Graph API paths: "me" for the player and "me/invitable_friends" for the
        // friend list.
        File.WriteAllText(path, "{\"me\":{\"id\":\"1001\",\"name\":\"Robin Fairweather\",\"picture\":{\"data\":{\"url\":\"" + photo + "\"}}}," +
            "\"me/invitable_friends\":{\"data\":[" + friends + "]}}");
        // The variable is set for the whole process and stays set until PlayWithGraph clears it.
        Environment.SetEnvironmentVariable("FACEBOOK_GRAPH", path);
        return path;
    }

    /// <summary>Plays with a graph file from WriteGraph, and removes the file and the photo afterwards.</summary>
    static void PlayWithGraph(int count, string photoPath, Action<Play> steps)
    {
        var graph = WriteGraph(count, photoPath);
        try
        {
            using (var play = new Play()) steps(play);
        }
        finally
        {
            // The variable is cleared before the files are deleted, so no later session reads a
            // path that is gone.
            Environment.SetEnvironmentVariable("FACEBOOK_GRAPH", null);
            File.Delete(graph);
            if (photoPath != null) File.Delete(photoPath);
        }
    }

    [Fact]
    public void ResultAdButtonPaysItsRewardAndRestartWithAVideoDoublesTheRoundOnce()
    {
        using (var play = new Play())
        {
            Round(play);
            // The round's total is read before the ad because the restart pays a reward based on
            // it.
            int round = int.Parse(play.Text("TotalCoin").TrimStart('+'));
            play.Do("click AdBtn", "frames 3");
            // Only the ad's 100 is in the balance here; the round's own total has not been paid.
            Assert.Equal(100, GameData.Coins);
            play.Do("click RestartBtn", "frames 3", "wait 1");
            // A restart after the video pays twice the round's total, but at least 50: a total of
            // 20 adds 50, and a total of 40 adds 80.
            Assert.Equal(100 + Math.Max(50, round * 2), GameData.Coins);
            Assert.True(Local.IsAlive);
            Assert.True(play.Shows("GameUI"));
            Assert.DoesNotContain("[exception]", play.Log);
        }
    }

    [Fact]
    public void ResultShowsAnInterstitialAndTheNativeAdUnlessAdsAreRemoved()
    {
        using (var play = new Play())
        {
            // The menu's native ad waits for the game's end.
            play.Do("frames 60");
            Assert.DoesNotContain("Main Facebook Native Ad Show", play.Log);
            Round(play);
            // The result screen logs an interstitial and draws the native ad's cover image.
            Assert.Contains("[ad] interstitial", play.Log);
            Assert.Contains("CoverImage: [image: native-cover]", play.Screen());
            play.Do("click ConfirmBtn", "wait 2");
            // Back in the menu, the native view shows now that a game has ended.
            Assert.Contains("MainFacebookNativeView", play.Screen());
        }
    }

    [Fact]
    public void ProgressPastAThresholdUnlocksItsAchievementForTheSignedInPlayer()
    {
        using (var play = new Play())
        {
            // A session starts signed in and with the achievement map loaded, before any progress
            // is set.
            Assert.True(Social.localUser.authenticated);
            Assert.NotNull(GameData.NetAcDataMap);
            // Each value is set to the first threshold of its list; a best score of 6 must reach
            // the first score threshold but not the second, as the last assertion checks.
            GameData.InfiniteBestScore = 6;
            GameData.InfiniteTotalKill = GameConfig.TotalKillAchievementMap[GameType.Infinite][0].Require;
            GameData.GameWinTotalCoin = GameConfig.CoinAchievementList[0].Require;
            GameData.SkinNum = GameConfig.SkinAchievementList[0].Require;
            play.Do("frames 3");
            // Do returns the screen text, which lists each achievement id with its state.
            var shown = play.Do("click AchievementBtn");
            foreach (var config in new[] { GameConfig.ScoreAchievementMap[GameType.Infinite][0], GameConfig.TotalKillAchievementMap[GameType.Infinite][0],
                GameConfig.CoinAchievementList[0], GameConfig.SkinAchievementList[0] })
                Assert.Contains(config.AchievementId + " (unlocked)", shown);
            Assert.DoesNotContain(GameConfig.ScoreAchievementMap[GameType.Infinite][1].AchievementId, shown);
        }
    }

    [Fact]
    public void NewBestScoreIsReportedToItsModesBoard()
    {
        using (var play = new Play())
        {
            GameData.LimitTimeBestScore = 12.3f;
            play.Do("frames 3");
            // Scores are reported times ten as whole numbers: a best of 12.3 appears as 123 on the
            // limit-time board.
            Assert.Contains(GameConfig.LeaderBoardIdMap[GameType.LimitTime] + ": 123", play.Do("click RankBtn"));
        }
    }

    [Fact]
    public void FacebookLoginPaysShowsTheNameNamesTheBotsAndCachesTheFriends()
    {
        PlayWithGraph(6, null, play =>
        {
            play.Do("click FaceBookLoginBtn", "frames 3");
            // Logging in pays 30 coins.
            Assert.Equal(30, GameData.Coins);
            // The profile name is cut short and ends in three dots.
            Assert.Equal("Robin F...", play.Text("MeNameText"));
            Assert.False(play.Shows("FaceBookLoginBtn"));
            play.Do("click ShopBtn", "frames 2");
            Assert.Contains("fbPhotoItem: [image: sprite]", play.Screen());
            play.Do("click ShopView/ViewObject/CloseBtn", "frames 2");
            play.Do("click StartGameBtn", "frames 2");
            var names = Enumerable.Range(1, Settings.ScorePanelsCount).Select(i => play.Text("ScoreValueText" + i)).ToList();
            var bots = Play.GameField<Player[]>("Players").Where(p => p != null && !p.IsLocal).Select(p => p.Name).ToList();
            // At least one bot takes one of the six friend names from the graph.
            Assert.Contains(bots, n => new[] { "Ana", "Bo", "Cy", "Di", "Ed", "Flo" }.Contains(n));
            Environment.SetEnvironmentVariable("FACEBOOK_GRAPH", null);
            play.Restart();
            // The graph variable is cleared before the restart, so these six friends come from the
            // game's own store.
            Assert.Equal(6, FBFriends.myFriends.Count);
        });
    }

    [Fact]
    public void APhotoThatFailsToDownloadIsTriedAgainAndDrawnCentredInItsFrame()
    {
        // The photo path is named but not written yet, so the first download fails.
        var photo = Path.Combine(Path.GetTempPath(), "photo-" + Guid.NewGuid().ToString("N") + ".png");
        PlayWithGraph(6, photo, play =>
        {
            play.Do("click FaceBookLoginBtn", "frames 3", "click ShopBtn", "frames 2");
            Assert.DoesNotContain("fbPhotoItem", play.Screen());
            // Writing the file, even empty, gives the next try something to load.
            File.WriteAllText(photo, "");
            play.Do("click ShopView/ViewObject/CloseBtn", "frames 2");
            Assert.True(play.Shows("FaceBookInfoBtn"));
            play.Do("click ShopBtn", "frames 2");
            Assert.Contains("fbPhotoItem: [image: sprite]", play.Screen());
            // An 8 by 8 black frame and a 2 by 2 red image, drawn by both menus.
            var frame = new Texture2D(8, 8);
            var top = new Texture2D(2, 2);
            for (int i = 0; i < 64; i++) frame.SetPixel(i % 8, i / 8, Color.black);
            for (int i = 0; i < 4; i++) top.SetPixel(i % 2, i / 2, Color.red);
            var views = EngineLoop.SceneObjects.ToArray();
            foreach (var drawn in new[] { views.SelectMany(g => g.GetComponents<MainMenu>()).Single().CreateMyPhotoTexture(frame, top),
                views.SelectMany(g => g.GetComponents<SkinMenu>()).Single().CreateMyPhotoTexture(frame, top) })
            {
                // Red inside and black on the bottom row and the right column: the photo sits
                // inside the frame and leaves its edges showing.
                Assert.Equal(Color.red, drawn.GetPixel(5, 3));
                Assert.Equal(Color.black, drawn.GetPixel(5, 0));
                Assert.Equal(Color.black, drawn.GetPixel(7, 3));
            }
        });
    }

    [Fact]
    public void FacebookLoginWithNoFriendsStillEnds()
    {
        PlayWithGraph(0, null, play =>
        {
            play.Do("click FaceBookLoginBtn", "frames 3");
            // With no friends, login still pays 30 and hides its button.
            Assert.Equal(30, GameData.Coins);
            Assert.False(play.Shows("FaceBookLoginBtn"));
        });
    }

    [Fact]
    public void FacebookLoginWithoutAnAccountIsCancelled()
    {
        using (var play = new Play())
        {
            play.Do("click FaceBookLoginBtn", "frames 3");
            // Without a graph file there is no account, so nothing is paid and the login flag
            // stays false.
            Assert.Equal(0, GameData.Coins);
            Assert.True(play.Shows("FaceBookLoginBtn"));
            Assert.False(GameData.IsFBLogin);
        }
    }

    [Fact]
    public void ChallengeFriendsRewardsTheChosenFriendsAndCoolsThemDown()
    {
        PlayWithGraph(6, null, play =>
        {
            play.Do("click FaceBookLoginBtn", "frames 3");
            play.Restart();
            play.Do("click ChallengeFriendsBtn", "frames 3");
            // Each chosen friend is worth 10 coins: six give +60, one removed gives +50, and with
            // none chosen the text is empty.
            Assert.Equal("+60", play.Text("CoinValue"));
            play.Do("click RemoveBtn#1", "frames 1");
            Assert.Equal("+50", play.Text("CoinValue"));
            play.Do("click SelectAllBtn", "frames 1");
            Assert.Equal("+60", play.Text("CoinValue"));
            play.Do("click UnSelectAllBtn", "frames 1");
            Assert.Equal("", play.Text("CoinValue"));
            play.Do("click SelectBtn#1", "click SelectBtn#2", "frames 1");
            // Two friends picked by hand give +20.
            Assert.Equal("+20", play.Text("CoinValue"));
            int coins = GameData.Coins;
            play.Do("click InviteFriendBtn", "frames 3");
            // The request goes only to the chosen ids, f0 and f2.
            Assert.Contains("[facebook request] I Just got 25.6% points! Can you beat it? to f0,f2", play.Log);
            Assert.Equal(coins + 20, GameData.Coins);
            play.Do("click ChallengeFriendsBtn", "frames 3");
            // The two friends just challenged are held back, so four of the six items show.
            Assert.Equal(4, EngineLoop.SceneObjects.Count(g => g.name == "FriendItem(Clone)" && g.activeInHierarchy && g.GetComponent<ChallengeFriendsItem>().isShow));
            var home = play.Do("click ChallengeFriendsView/ViewObject/CloseBtn", "frames 3", "screen");
            // The home screen's three photo slots are filled after the challenge view closes.
            foreach (var photo in new[] { "photoOne", "photoTwo", "photoThree" }) Assert.Contains(photo + ": [image: sprite]", home);
        });
    }

    [Fact]
    public void ChallengeRewardStopsAt400AndFallsOnlyBelowItsCap()
    {
        PlayWithGraph(45, null, play =>
        {
            play.Do("click FaceBookLoginBtn", "frames 3");
            play.Restart();
            play.Do("click ChallengeFriendsBtn", "frames 3");
            // At 10 each, 45 friends would give 450, so the reward stops at 400; with one removed,
            // 440 is still over the cap and the text stays +400.
            Assert.Equal("+400", play.Text("CoinValue"));
            play.Do("click RemoveBtn#1", "frames 1");
            Assert.Equal("+400", play.Text("CoinValue"));
            play.Do("click SelectAllBtn", "click UnSelectAllBtn", "frames 1");
            Assert.Equal("", play.Text("CoinValue"));
            Assert.DoesNotContain("[exception]", play.Log);
        });
    }

    [Fact]
    public void RemoteConfigFallsBackWithNoServerAndTakesTheServersSwitches()
    {
        using (var play = new Play())
        {
            // With no server reachable, both switches keep their default of true.
            Assert.True(RemoteConfig.OpenRatingGuide);
            Assert.True(GameData.Invite);
        }
        // A config server on this machine, reached as the device's web proxy.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        // Port 0 lets the system choose a free port, which is read back from LocalEndpoint to
        // build the proxy address.
        listener.Start();
        var server = Task.Run(() =>
        {
            // Serves a single connection: it reads one request of up to 4096 bytes without parsing
            // it, then writes the reply and closes.
            using (var client = listener.AcceptTcpClient())
            using (var stream = client.GetStream())
            {
                var buffer = new byte[4096];
                stream.Read(buffer, 0, buffer.Length);
                var body = "{\"comments\":0,\"invite\":0,\"restartmc\":1,\"efbnpr\":3,\"emvnpr\":2}";
                // The body is ASCII, so its string length equals the byte count given in
                // Content-Length.
                var reply = "HTTP/1.1 200 OK\r\nContent-Type: application/json\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n" + body;
                stream.Write(Encoding.ASCII.GetBytes(reply));
            }
        });
        // DefaultProxy is shared by every HttpClient in the process, so the old one is kept and
        // put back in finally.
        var proxy = System.Net.Http.HttpClient.DefaultProxy;
        System.Net.Http.HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
        try
        {
            using (var play = new Play())
            {
                // Waiting up to five seconds shows that the game sent its request through the
                // proxy.
                Assert.True(server.Wait(5000));
                // The two zero switches turn off the rating guide and invites, restartmc 1 turns
                // on RestartMC, and the two counts arrive as 3 and 2.
                Assert.False(RemoteConfig.OpenRatingGuide);
                Assert.False(GameData.Invite);
                Assert.True(GameData.RestartMC);
                Assert.Equal(3, RemoteConfig.MissNativeClick);
                Assert.Equal(2, RemoteConfig.MVMissNativeClick);
            }
        }
        finally
        {
            System.Net.Http.HttpClient.DefaultProxy = proxy;
            listener.Stop();
        }
    }
}
