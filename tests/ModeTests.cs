/*
 * Plays whole rounds of the timed and item modes, and the item upgrade screen, through the Play
 * console's click, send, frames and wait commands, then checks screen text, scene objects and
 * players. Private game state is read by field name through Play.GameField. The helpers put
 * players and items straight into place so that a pickup, hit or blast happens on cue rather than
 * by steering. The tests share static state such as GameData and AppMgr.Instance, which is why the
 * assembly turns off parallel test runs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The timed mode, the item mode and item upgrades.</summary>
public class ModeTests
{
    /// <summary>
    /// These read the game's private LocalPlayer and Players fields by name. Players can hold null
    /// slots, so they are filtered out.
    /// </summary>
    static Player Local { get { return Play.GameField<Player>("LocalPlayer"); } }
    static Player[] Players { get { return Play.GameField<Player[]>("Players").Where(p => p != null).ToArray(); } }

    static ItemView[] Items()
    {
        // Only items on active objects count, so an item hidden after a pickup drops out of the
        // count.
        return EngineLoop.SceneObjects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<ItemView>()).ToArray();
    }

    /// <summary>Puts the local player on a drifting item; every item carries the given type.</summary>
    static void PickUp(Play play, BuffType type)
    {
        var config = ItemConfig.AllConfigs.First(c => c.Type == type);
        // Every shown item is re-initialised with the chosen config at its own position and with
        // zero velocity. Whichever item the player meets therefore carries that type and stays
        // still.
        foreach (var view in Items()) view.Item.Init(config, view.transform.position, Vector3.zero);
        MeetItem(Local, Items().First().transform.position);
        // Three frames let the pickup happen, and the player is then stopped so it stays where it
        // picked the item up.
        play.Do("frames 3");
        Local.Direction = Local.NextDirection = Vector2.zero;
    }

    /// <summary>Puts a player where its drawn avatar meets the given point.</summary>
    static void MeetItem(Player player, Vector3 at)
    {
        float squeeze = Game.Instance.GetDeltaX();
        // The x given to Put is chosen so that x * (1 - squeeze) - squeeze * WorldSizeHalf equals
        // at.x. With squeeze 0.1, WorldSizeHalf 50 and at.x 10, that is (10 + 5) / 0.9, about
        // 16.67. y is used as given.
        player.Put(new Vector2((at.x + squeeze * Settings.WorldSizeHalf) / (1 - squeeze), at.y));
    }

    static void DieAtTheEdge(Play play)
    {
        play.DieAtTheEdge();
        Assert.False(Local.IsAlive);
    }

    /// <summary>Runs until the death screen offers its buttons.</summary>
    static void WaitForButtons(Play play)
    {
        // Polls at most 60 times, ten frames each, and returns without asserting if RespawnBtn
        // never shows.
        for (int i = 0; i < 60 && !play.Shows("RespawnBtn"); i++) play.Do("frames 10");
    }

    [Fact]
    public void TimedRoundCountsDownAndEndsInTheResultScreen()
    {
        using (var play = new Play())
        {
            play.Do("click StartLimitTimeBtn", "frames 2");
            // The timed round starts at three minutes, and the clock drops by one second after one
            // second of play.
            Assert.Equal("03:00", play.Text("TimeText"));
            play.Do("wait 1");
            Assert.Equal("02:59", play.Text("TimeText"));
            // The waits add up to more than the 180-second round, so by the asserts the round is
            // over and the result screen is up.
            play.Do("send Game UIMoveLeft", "frames 20", "send Game UIMoveDown", "wait 181");
            Assert.False(play.Shows("TimeText"));
            Assert.True(play.Shows("ResultView/ViewObject/LastScore"));
        }
    }

    [Fact]
    public void TimedDeathScreenCountsDownAndRespawnPutsThePlayerBack()
    {
        using (var play = new Play())
        {
            play.Do("click StartLimitTimeBtn", "frames 2");
            DieAtTheEdge(play);
            play.Do("frames 2");
            Assert.Equal("0", play.Text("LastKillText"));
            // The respawn countdown starts at 5 and reads 2 after three seconds.
            Assert.Equal("5", play.Text("AutoSpawnTimeText"));
            play.Do("wait 3");
            Assert.Equal("2", play.Text("AutoSpawnTimeText"));
            WaitForButtons(play);
            play.Do("click RespawnBtn", "frames 2");
            Assert.True(Local.IsAlive);
            Assert.False(play.Shows("AutoSpawnTimeText"));
            Assert.True(play.Shows("TimeText"));
        }
    }

    [Fact]
    public void TimedDeathRespawnsByItselfWhenTheCountdownEnds()
    {
        using (var play = new Play())
        {
            play.Do("click StartLimitTimeBtn", "frames 2");
            DieAtTheEdge(play);
            // 5.5 seconds is past the five-second countdown, so the player is back without a click
            // and no result screen opens.
            play.Do("wait 5.5");
            Assert.True(Local.IsAlive);
            Assert.False(play.Shows("LimitTimeGameResultView/ViewObject"));
        }
    }

    [Fact]
    public void ExitFromTheDeathScreenReturnsToTheMenuAndStopsTheClock()
    {
        using (var play = new Play())
        {
            play.Do("click StartLimitTimeBtn", "frames 2");
            DieAtTheEdge(play);
            WaitForButtons(play);
            play.Do("click ExitBtn", "frames 3");
            Assert.True(play.Shows("StartGameBtn"));
            Assert.False(play.Shows("TimeText"));
            // Ten seconds, twice the countdown, pass after the exit without a respawn, and the
            // menu stays up.
            play.Do("wait 10");
            Assert.False(Local.IsAlive);
            Assert.True(play.Shows("StartGameBtn"));
        }
    }

    [Fact]
    public void ItemModeItemIsPickedUsedAndWearsOff()
    {
        using (var play = new Play())
        {
            play.Do("click StartItemGameBtn", "frames 3");
            Assert.Equal("Props has occured!!!", play.Text("TipText"));
            Assert.Equal(9, Items().Length);
            // An item drifts at its config speed in units a second.
            var drifting = Items().First();
            drifting.Item.Init(drifting.Item.Config, new Vector3(-30, 0, -3), new Vector3(1, 0));
            play.Do("wait 0.5");
            // With direction (1, 0), x after 0.5 seconds is -30 + MoveSpeed / 2, checked to two
            // decimal places. A MoveSpeed of 4 would give -28.
            Assert.Equal(-30 + drifting.Item.Config.MoveSpeed / 2, drifting.transform.position.x, 2);
            PickUp(play, BuffType.HeadBigger);
            Assert.True(Items().Length < 9);
            Assert.Contains("ItemImage: [image: item_bigger]", play.Screen());
            play.Do("click ItemUseBtn", "frames 2");
            Assert.Equal(2, Local.Scale);
            Assert.DoesNotContain("ItemImage", play.Screen());
            // The scale is still 2 after 4.9 seconds and back to 1 by 5.1, so the effect ends
            // between the two.
            play.Do("wait 4.9");
            Assert.Equal(2, Local.Scale);
            play.Do("wait 0.2");
            Assert.Equal(1, Local.Scale);
        }
    }

    [Fact]
    public void NextItemWaveIsAnnounced()
    {
        using (var play = new Play())
        {
            play.Do("click StartItemGameBtn", "send Game UIMoveLeft", "frames 20", "send Game UIMoveDown", "wait 26");
            Assert.Contains("4", play.Text("TipText"));
            play.Do("wait 160");
            Assert.False(play.Shows("TipText"));
        }
    }

    [Fact]
    public void UpgradedItemLastsLonger()
    {
        using (var play = new Play())
        {
            var upgrades = GameData.UserItemUpgradeData;
            // Shield upgrade level 3 is written back into GameData before the round starts, so the
            // round picks it up.
            upgrades.UpgradMap[(int)SpecialItemType.Sheild] = 3;
            GameData.UserItemUpgradeData = upgrades;
            play.Do("click StartItemGameBtn", "frames 3");
            PickUp(play, BuffType.Unbeatable);
            // A bot uses its shield at once, for the base duration: the upgrade is the user's.
            var bot = Players.First(p => !p.IsLocal && p.IsAlive);
            MeetItem(bot, Items().First().transform.position);
            play.Do("click ItemUseBtn", "wait 5.1");
            // After 5.1 seconds the bot's base-length shield is off. The player's upgraded shield
            // still holds at 5.5 and ends by 6.1, which fits the 6 seconds the upgrade screen
            // lists for level 3.
            Assert.True(bot.IsAlive && !bot.Unbeatable);
            play.Do("wait 0.4");
            Assert.True(Local.Unbeatable);
            play.Do("wait 0.6");
            Assert.False(Local.Unbeatable);
        }
    }

    [Fact]
    public void ShieldKeepsThePlayerAliveThroughATailHitAndABlast()
    {
        using (var play = new Play())
        {
            play.Do("click StartItemGameBtn", "frames 3");
            PickUp(play, BuffType.Unbeatable);
            play.Do("click ItemUseBtn", "frames 2", "send Game UIMoveRight", "wait 0.8");
            var bot = Players.First(p => !p.IsLocal && p.IsAlive);
            // The bot is placed two units below an edge of the player's tail and heads up across
            // it. A BoomInArea at the player's map cell also names the bot as its last argument.
            // The shield must carry the player through both within 30 frames.
            var edge = Local.TailEdges[Local.TailX[1], Local.TailY[1]];
            bot.Put(new Vector2(edge.xc, edge.yc - 2));
            bot.Direction = bot.NextDirection = Vector2.up;
            AppMgr.Instance.EventMgr.QueueEvent(new ParamListEvent(EventEnums.BoomInArea, Local.MapPosition, 2f, bot));
            play.Do("frames 30");
            Assert.True(Local.IsAlive);
        }
    }

    [Fact]
    public void BombCountsDownThenClearsItsSquareAndCreditsTheBomber()
    {
        using (var play = new Play())
        {
            play.Do("click StartItemGameBtn", "frames 3");
            PickUp(play, BuffType.Boom);
            var victim = Players.First(p => !p.IsLocal && p.IsAlive);
            var spot = Local.MapPosition;
            Local.Direction = Local.NextDirection = Vector2.right;
            play.Do("click ItemUseBtn", "frames 2");
            var bomb = EngineLoop.SceneObjects.Single(g => g.GetComponents<BombView>().Length > 0);
            Assert.Equal("BombCountDown5", bomb.GetComponent<SpriteRenderer>().sprite.name);
            // The rival stands on the bomb when it goes off; the bomber has moved on.
            victim.Put(new Vector2(spot.X - Settings.WorldSizeHalf, spot.Y - Settings.WorldSizeHalf));
            victim.MapPosition = spot;
            victim.Direction = victim.NextDirection = Vector2.zero;
            Local.Put(new Vector2(0, 0));
            play.Do("wait 4");
            Assert.True(victim.IsAlive);
            // The victim survives 4 seconds and is dead by 5.1, and the kill goes to the local
            // player, whose count reads 1.
            play.Do("wait 1.1");
            Assert.False(victim.IsAlive);
            Assert.Equal("1", play.Text("KillsText"));
        }
    }

    [Fact]
    public void IceAreaSlowsOthersButNotItsOwner()
    {
        using (var play = new Play())
        {
            play.Do("click StartItemGameBtn", "frames 3");
            PickUp(play, BuffType.IceArea);
            var bot = Players.First(p => !p.IsLocal && p.IsAlive);
            float botSpeed = bot.Speed, ownSpeed = Local.Speed;
            play.Do("click ItemUseBtn", "frames 2");
            bot.Put(Local.WorldPosition + Vector2.right);
            play.Do("frames 2");
            // The bot, one unit to the player's right, now moves at half its earlier speed,
            // checked to three decimals. The owner keeps its own speed.
            Assert.Equal(botSpeed / 2, bot.Speed, 3);
            Assert.Equal(ownSpeed, Local.Speed);
        }
    }

    [Fact]
    public void MagnetPullsItemsAndItemsGoWhenTheItemGameEnds()
    {
        using (var play = new Play())
        {
            play.Do("click StartItemGameBtn", "frames 3");
            PickUp(play, BuffType.Magnet);
            play.Do("click ItemUseBtn", "frames 2");
            // Another wave point, three units away: its items fly to the standing player.
            int before = Items().Length;
            var other = Items().First().transform.position;
            MeetItem(Local, other + new Vector3(3, 0, 0));
            Local.Direction = Local.NextDirection = Vector2.zero;
            play.Do("wait 1");
            Assert.True(Items().Length < before);
            DieAtTheEdge(play);
            WaitForButtons(play);
            play.Do("click ExitBtn", "frames 3");
            // Leaving the round through the death screen removes every item from the field.
            Assert.Empty(Items());
        }
    }

    [Fact]
    public void UpgradeSpendsCoinsRaisesLevelAndSurvivesARestart()
    {
        using (var play = new Play())
        {
            play.Do("click ItemUpgradeBtn", "frames 2", "click LvUpBtn#1", "frames 2");
            // With too few coins the upgrade is refused with a tip, and the label still offers
            // level 1 to 2.
            Assert.Equal("Not enough gold", play.Text("Tip"));
            Assert.Equal("LV1->2", play.Text("LvText"));
            GameData.Coins = 1600;
            play.Do("frames 2", "click LvUpBtn#1", "frames 2");
            Assert.Equal("LV2->3", play.Text("LvText"));
            Assert.Equal("Time:5.5s->6s", play.Text("DurationText"));
            // The coins fall from 1600 to 100, so the step from level 1 to 2 cost 1500. The
            // duration text now reads 5.5 s to 6 s.
            Assert.Equal(100, GameData.Coins);
            // After Restart the level and the coins are unchanged, so both are kept across a
            // restart.
            play.Restart();
            play.Do("click ItemUpgradeBtn", "frames 2");
            Assert.Equal("LV2->3", play.Text("LvText"));
            Assert.Equal(100, GameData.Coins);
        }
    }

    [Fact]
    public void UpgradeStopsAtLevelTenAndTheMenuTipFollowsTheCoins()
    {
        using (var play = new Play())
        {
            var tip = EngineLoop.SceneObjects.First(g => g.name == "UpgradeTip");
            Assert.False(tip.activeSelf);
            GameData.Coins = 100000;
            play.Do("frames 2");
            Assert.True(tip.activeSelf);
            play.Do("click ItemUpgradeBtn", "frames 2");
            // Ten clicks with ample coins end at LV10 with no next level shown. The stored Head
            // level is 10, so LvUpBtn#1 upgrades the Head item.
            for (int i = 0; i < 10; i++) play.Do("click LvUpBtn#1", "frames 2");
            Assert.Equal("LV10", play.Text("LvText"));
            Assert.Equal(10, GameData.UserItemUpgradeData.UpgradMap[(int)SpecialItemType.Head]);
        }
    }
}
