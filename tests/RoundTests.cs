/*
 * Drives whole endless rounds through Play, a scripted session whose Do method runs commands such
 * as clicks, swipes, sent messages, frame counts and waits, and whose GameField reads the game's
 * own fields. Every test opens its own Play in a using block, so the session ends even when an
 * assertion fails. The static helpers read the game fields again on each access, so they always
 * see the current local player, the non-null players and the map. Several tests move players with
 * Put and set their directions by hand, then step frames until a death or a capture shows.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>An endless round, from the menu's start button to the result screen.</summary>
public class RoundTests
{
    static Player Local { get { return Play.GameField<Player>("LocalPlayer"); } }
    /// <summary>
    /// Empty slots in the game's player array are dropped, so positions in this array need not
    /// match player ids.
    /// </summary>
    static Player[] Players { get { return Play.GameField<Player[]>("Players").Where(p => p != null).ToArray(); } }
    static Place[,] Map { get { return Play.GameField<Place[,]>("Map"); } }

    static int Owned(Player player)
    {
        // Flattens the two-dimensional map with Cast and counts the cells owned by this player; a
        // player whose land was freed gives zero.
        return Map.Cast<Place>().Count(place => place.Owner == player);
    }

    /// <summary>A square loop out of the base and back, from the first spawn of seed 1.</summary>
    static void DrawLoop(Play play)
    {
        // The waits set the length of each leg; the tests that call this expect the path to end
        // back inside the base with the loop closed, so changing one wait can leave it open.
        play.Do("send Game UIMoveRight", "wait 1.2", "send Game UIMoveDown", "wait 1.2",
            "send Game UIMoveLeft", "wait 1.3", "send Game UIMoveUp", "wait 0.8");
    }

    [Fact]
    public void StartButtonStartsAnEndlessRoundOnABase()
    {
        using (var play = new Play())
        {
            // Two frames are enough for the menu to hide and the round's UI to appear.
            play.Do("click StartGameBtn", "frames 2");
            Assert.False(play.Shows("StartGameBtn"));
            Assert.True(play.Shows("GameUI") && play.Shows("JoystickAnalog"));
            Assert.Equal("0", play.Text("KillsText"));
            Assert.Equal(GameData.LocalPlayerName, play.Text("LocalNameObject"));
            // A new player starts on exactly nine cells; BotsRoamAndBuildLand measures growth
            // against this size.
            Assert.Equal(9, Owned(Local));
            var names = System.IO.File.ReadAllLines(System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources", "names.txt"));
            // Passes when at least one score panel shows a name from the names file, because the
            // panels can hold the local player as well as bots.
            Assert.Contains(Enumerable.Range(1, Settings.ScorePanelsCount).Select(i => play.Text("ScoreValueText" + i)), names.Contains);
        }
    }

    [Theory]
    [InlineData(GameConfig.SwipeControl)]
    [InlineData(GameConfig.JoyStickLeftControl)]
    [InlineData(GameConfig.JoyStickRightControl)]
    [InlineData(5)]
    public void EachControlTypeTurnsThePlayerTheWayTheFingerGoes(int controlType)
    {
        using (var play = new Play())
        {
            // Set before the start click so that the new round takes it; every case expects the
            // same two turns.
            GameData.ControlType = controlType;
            play.Do("click StartGameBtn", "frames 10", "swipe right", "frames 20");
            Assert.True(Local.Direction == Vector2.right);
            play.Do("swipe down", "frames 20");
            Assert.True(Local.Direction == Vector2.down);
            // A new swipe is measured from where its finger goes down: a small one turns nothing.
            if (controlType != GameConfig.SwipeControl) return;
            // A five-pixel move at one height must leave the heading down.
            play.Do("swipe 360 640 365 640", "frames 20");
            Assert.True(Local.Direction == Vector2.down);
        }
    }

    [Fact]
    public void ArrowButtonsTurnThePlayerButIgnoreAReversal()
    {
        using (var play = new Play())
        {
            // A turn is first held in NextDirection; the reversal check below reads Direction
            // after the frames have applied it.
            play.Do("click StartGameBtn", "frames 10", "send Game UIMoveLeft", "frames 20");
            Assert.True(Local.NextDirection == Vector2.left);
            // Right is the reverse of left, so it is dropped and the heading stays left.
            play.Do("send Game UIMoveRight", "frames 20");
            Assert.True(Local.Direction == Vector2.left);
        }
    }

    [Fact]
    public void ClosingALoopCapturesTheEnclosedCellsAndRanksThePlayer()
    {
        using (var play = new Play())
        {
            play.Do("click StartGameBtn", "frames 10");
            // Scores show one decimal place and a percent sign, which is why the checks below
            // format with "0.0".
            Assert.Equal("0.1%", play.Text("ScoreValueLocalText"));
            DrawLoop(play);
            // Closing the loop clears the tail, so Steps goes back to zero.
            Assert.Equal(0, Local.Steps);
            Assert.True(Owned(Local) > 50);
            Assert.Equal(Local.Score.ToString("0.0") + "%", play.Text("ScoreValueLocalText"));
            // The first panel shows the best score among living players, formatted without the
            // percent sign.
            float best = Players.Where(p => p.IsAlive).Max(p => p.Score);
            Assert.Equal(best.ToString("0.0"), play.Text("ScorePct1"));
            // The local player's panel is found by the first two letters of its name, so that name
            // needs at least two characters.
            var panel = Enumerable.Range(1, Settings.ScorePanelsCount).First(i => play.Text("ScoreValueText" + i).StartsWith(Local.Name.Substring(0, 2)));
            Assert.Equal(Local.Score.ToString("0.0"), play.Text("ScorePct" + panel));
        }
    }

    [Fact]
    public void CrossingARivalsTailKillsItFreesItsLandAndItComesBack()
    {
        using (var play = new Play())
        {
            // Heading down, away from the nearby top edge, while a rival goes out.
            play.Do("click StartGameBtn", "frames 10", "send Game UIMoveLeft", "frames 20", "send Game UIMoveDown");
            Player bot = null;
            // More than ten steps means a rival has laid a tail long enough to aim at; after 600
            // frames the search stops and the NotNull check fails.
            for (int i = 0; i < 600 && bot == null; i++)
            {
                play.Do("frames 1");
                bot = Players.FirstOrDefault(p => !p.IsLocal && p.IsAlive && p.Steps > 10);
            }
            Assert.NotNull(bot);
            // The player is put just beside the rival's tail and runs across it.
            var edge = bot.TailEdges[bot.TailX[1], bot.TailY[1]];
            // Two units to the left of that point and heading right, the player runs across the
            // tail; the loop allows up to 60 frames.
            Local.Put(new Vector2(edge.xc - 2, edge.yc));
            Local.Direction = Local.NextDirection = Vector2.right;
            for (int i = 0; i < 60 && bot.IsAlive; i++) play.Do("frames 1");
            Assert.False(bot.IsAlive);
            // A killed player's land is freed, so it owns nothing afterwards.
            Assert.Equal(0, Owned(bot));
            Assert.Equal("1", play.Text("KillsText"));
            play.Do("wait 3");
            Assert.True(bot.IsAlive);
        }
    }

    [Fact]
    public void ARivalCrossingThePlayersTailKillsThePlayer()
    {
        using (var play = new Play())
        {
            // Heading right for 1.2 seconds lays a tail of more than three steps.
            play.Do("click StartGameBtn", "frames 10", "send Game UIMoveRight", "wait 1.2");
            Assert.True(Local.Steps > 3);
            var bot = Players.First(p => !p.IsLocal && p.IsAlive);
            var edge = Local.TailEdges[Local.TailX[1], Local.TailY[1]];
            // Two units below the player's second tail cell and turned up, the rival runs straight
            // across the tail.
            bot.Put(new Vector2(edge.xc, edge.yc - 2));
            bot.Direction = bot.NextDirection = Vector2.up;
            play.Do("frames 30");
            Assert.False(Local.IsAlive);
            Assert.Equal(bot.Name, Play.GameField<UnityEngine.UI.Text>("LastKilledByText").text);
        }
    }

    [Fact]
    public void BotsRoamAndBuildLand()
    {
        using (var play = new Play())
        {
            play.Do("click StartGameBtn", "wait 20");
            // Twenty seconds gives the bots time to close loops; more than nine cells means a bot
            // grew past its starting base.
            Assert.Contains(Players, p => !p.IsLocal && Owned(p) > 9);
        }
    }

    [Fact]
    public void ABombBlastClearsItsSquareAndKillsTheTailsInIt()
    {
        using (var play = new Play())
        {
            play.Do("click StartGameBtn", "frames 2");
            // A bot away from home loses all its land to the player's bomb: a kill too.
            var homeless = Players.Last(p => !p.IsLocal);
            // Halving its world position moves the bot away from its start, and twenty frames let
            // it get there.
            homeless.Put(homeless.WorldPosition * 0.5f);
            play.Do("frames 20");
            // The event carries a centre point, a size and the player who set it off; one frame
            // later it has been handled.
            AppMgr.Instance.EventMgr.QueueEvent(new ParamListEvent(EventEnums.BoomInArea, homeless.StartPosition, 3f, Local));
            play.Do("frames 1");
            Assert.False(homeless.IsAlive);
            Assert.Equal("1", play.Text("KillsText"));
            play.Do("send Game UIMoveRight", "wait 0.8");
            var bot = Players.First(p => !p.IsLocal && p.IsAlive);
            AppMgr.Instance.EventMgr.QueueEvent(new ParamListEvent(EventEnums.BoomInArea, bot.MapPosition, 3f, Local));
            // The bot's blast is centred on the first cell of the player's tail, so the player
            // dies as well and the message names the bot.
            AppMgr.Instance.EventMgr.QueueEvent(new ParamListEvent(EventEnums.BoomInArea, new Point(Local.TailX[0], Local.TailY[0]), 2f, bot));
            play.Do("frames 2");
            Assert.False(bot.IsAlive);
            Assert.False(Local.IsAlive);
            Assert.Equal("Killed By " + bot.Name + ". Destroy him and get 50 coins!", play.Text("KilledByMessage"));
            // Kills add up within the round: the bot without a home and this bot make two.
            Assert.Equal("2", play.Text("KillsText"));
            // Offsets from -3 to 2 cover a six-by-six block around the bot's start, and every cell
            // in it must be left without an owner.
            for (int i = -3; i < 3; i++)
                for (int j = -3; j < 3; j++)
                    Assert.Null(Map[bot.StartPosition.X + i, bot.StartPosition.Y + j].Owner);
        }
    }

    [Fact]
    public void LeavingTheWorldKillsAndTheResultScreenCountsTheCoins()
    {
        using (var play = new Play())
        {
            play.Do("click StartGameBtn", "frames 10");
            DrawLoop(play);
            // After the loop the player keeps heading up and leaves the world within 1.5 seconds,
            // which counts as killing itself.
            play.Do("wait 1.5");
            Assert.False(Local.IsAlive);
            Assert.Equal("Killed himself!", play.Text("KilledByMessage"));
            play.Do("wait 2");
            float score = GameData.LastScoreClassic;
            // Each row shows a value and its coin rate: 5 for each percent of score and 25 for
            // each kill.
            Assert.Equal(score + "%   x   5", play.Text("LastScore"));
            Assert.Equal("0   x   25", play.Text("LastKill"));
            // With no kills the total is the score times 5, rounded: a score of 10.2 gives "+51".
            Assert.Equal("+" + Mathf.RoundToInt(score * 5), play.Text("TotalCoin"));
        }
    }

    [Fact]
    public void ConfirmPaysTheCoinsAndReturnsToTheMenu()
    {
        using (var play = new Play())
        {
            play.Do("click StartGameBtn", "frames 10");
            DrawLoop(play);
            // Eight seconds cover the death and the result screen's count.
            play.Do("wait 8");
            int coins = int.Parse(play.Text("TotalCoin").TrimStart('+'));
            play.Do("click ConfirmBtn", "wait 2");
            // The balance equals this round's total alone, so the round began with no coins.
            Assert.Equal(coins, GameData.Coins);
            Assert.Equal(coins.ToString(), play.Text("UserInfoView/ViewObject/CoinText"));
            Assert.True(play.Shows("StartGameBtn"));
        }
    }

    [Fact]
    public void RestartStartsTheNextRoundAtOnce()
    {
        using (var play = new Play())
        {
            // Heading up from the start runs off the world, and eight seconds bring up the result
            // screen.
            play.Do("click StartGameBtn", "frames 10", "send Game UIMoveUp", "wait 8");
            play.Do("click RestartBtn", "frames 3");
            Assert.True(Local.IsAlive);
            Assert.True(play.Shows("GameUI"));
            Assert.False(play.Shows("ResultView/ViewObject"));
        }
    }

    [Fact]
    public void EvenBotsRaidTheLandAndAttackTheTailThatThePlayerSees()
    {
        using (var play = new Play())
        {
            GameData.GamePlayed = 6;
            play.Do("click StartGameBtn", "frames 2");
            // Only bots with an even PlayerId are picked, and the test needs at least two of them.
            var bots = Players.Where(p => !p.IsLocal && p.PlayerId % 2 == 0).ToArray();
            // Four units above the player puts bots[0] on the player's land, where it is expected
            // to steal within four frames.
            bots[0].Put(Local.WorldPosition + new Vector2(0, 4));
            play.Do("frames 4");
            Assert.True(bots[0].Bot.IsStealing);
            // The player is moved four units beside bots[1], and that bot must turn to attack
            // within ten frames.
            Local.Put(bots[1].WorldPosition + new Vector2(4, 0));
            play.Do("frames 10");
            Assert.True(bots[1].Bot.IsAttacking);
        }
    }
}
