/*
 * Walks the menus outside a round: control and sound settings, language, help pages, the profile
 * name, rating prompts, the quit popup, the gold tip and the older title screen's message
 * handlers. Each test drives one Play session with clicks, keys and sent messages, and reads the
 * shown text or the screen listing. Where a choice must last, the test calls Restart on the same
 * session and checks GameData again. Environment variables changed for a test are put back in
 * finally.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Settings, language, help, profile, rating, quit, messages and the older title screen's handlers.</summary>
public class SettingsTests
{
    [Fact]
    public void SettingsMarkTheControlChooseItForTheNextRoundAndToggleSound()
    {
        using (var play = new Play())
        {
            play.Do("click ControlSelectBtn", "frames 2");
            // At first the left control is the one marked.
            Assert.Contains("LeftSelected: [image: selected]", play.Screen());
            play.Do("click RightBtn", "frames 1");
            Assert.Contains("RightSelected: [image: selected]", play.Screen());
            Assert.DoesNotContain("LeftSelected: [image", play.Screen());
            // The mute state is read straight from the AudioSource on the BGM object.
            var music = EngineLoop.SceneObjects.First(g => g.name == "BGM").GetComponent<AudioSource>();
            Assert.False(music.mute);
            play.Do("click BGMSetBtn", "frames 2");
            Assert.True(music.mute);
            Assert.Contains("bgmCloseOn", play.Screen());
            // Confirm stores the choice, and the round started afterwards reads it into its
            // ControlType field.
            play.Do("click SettingMenu/ViewObject/ConfirmBtn", "frames 2", "click StartGameBtn", "frames 2");
            Assert.Equal(GameConfig.JoyStickRightControl, Play.GameField<int>("ControlType"));
            play.Restart();
            // After a restart, both the sound and the control choice are still in GameData.
            Assert.False(GameData.BgmSwitch);
            Assert.Equal(GameConfig.JoyStickRightControl, GameData.ControlType);
        }
    }

    [Fact]
    public void FirstStartTakesTheDeviceLanguageAndTheChoiceSurvivesARestart()
    {
        var lang = Environment.GetEnvironmentVariable("LANG");
        // On a first start the language comes from LANG; the old value is put back so that other
        // tests keep theirs.
        Environment.SetEnvironmentVariable("LANG", "de_DE.UTF-8");
        try
        {
            using (var play = new Play())
            {
                Assert.Equal(Lang.endlessMode["de"], play.Text("endlessMode"));
                play.Do("click ControlSelectBtn", "frames 2", "click LangBtn", "click LangPtBtn", "frames 2",
                    "click SettingMenu/ViewObject/ConfirmBtn", "frames 2");
                // Choosing Portuguese changes the menu text at once, and a restart keeps it.
                Assert.Equal(Lang.endlessMode["pt"], play.Text("endlessMode"));
                play.Do("click ItemUpgradeBtn", "frames 2");
                Assert.Equal(Lang.upgrade["pt"], play.Text("upgradeTxt"));
                Assert.Equal(GameData.LangEnlarger, play.Text("ItemUpgradeSlot(Clone)/ViewObject/NameText"));
                play.Restart();
                Assert.Equal(Lang.endlessMode["pt"], play.Text("endlessMode"));
            }
        }
        finally
        {
            Environment.SetEnvironmentVariable("LANG", lang);
        }
    }

    [Fact]
    public void HelpShowsOnTheFirstStartOnlyAndStepsThroughItsPages()
    {
        using (var play = new Play())
        {
            // A new session opens help on its first page.
            Assert.Contains("HelpPage1: [image: help1]", play.Screen());
            play.Do("click HelpView/ViewObject/NextBtn", "frames 1");
            Assert.Contains("HelpPage2: [image: help2]", play.Screen());
            play.Do("click HelpView/ViewObject/CloseBtn", "frames 1");
            Assert.False(play.Shows("HelpPage2"));
            play.Restart();
            // After a restart help stays closed until HelpBtn opens it again at page 1.
            Assert.False(play.Shows("HelpView/ViewObject"));
            play.Do("click HelpBtn", "frames 2");
            Assert.True(play.Shows("HelpPage1"));
        }
    }

    [Fact]
    public void ProfileShowsTheNameAndANewNameReachesHeaderProfileAndRound()
    {
        using (var play = new Play())
        {
            play.Do("click SetInfoBtn", "frames 2");
            Assert.Equal(GameData.LocalPlayerName, play.Text("UserNameText"));
            Assert.Contains("Icon: [image: photo]", play.Screen());
            play.Do("click ChangeNameBtn", "frames 2", "type NameInput Kestrel", "click ChangeNameView/ViewObject/CancleBtn", "frames 2");
            // Cancel drops the typed name.
            Assert.NotEqual("Kestrel", GameData.LocalPlayerName);
            play.Do("click SetInfoBtn", "frames 2", "click ChangeNameBtn", "frames 2", "type NameInput Kestrel", "click ChangeNameView/ViewObject/ConfirmBtn", "frames 2");
            Assert.Equal("Kestrel", play.Text("UserInfoView/ViewObject/NameText"));
            play.Do("click SetInfoBtn", "frames 2");
            Assert.Equal("Kestrel", play.Text("UserNameText"));
            play.Do("click UserDetailView/ViewObject/CloseBtn", "frames 2", "click StartGameBtn", "frames 2");
            // The confirmed name reaches the header, the profile view and the name shown in the
            // round.
            Assert.Equal("Kestrel", play.Text("LocalNameObject"));
        }
    }

    [Fact]
    public void RatingGuideShowsAfterAGameNoHidesItForTheDayYesRatesAndOpensTheStore()
    {
        using (var play = new Play())
        {
            // The guide stays hidden until a game has been played.
            Assert.False(play.Shows("RatingGuideView/ViewObject"));
            play.Do("click StartGameBtn", "frames 2");
            play.DieAtTheEdge();
            play.Do("wait 8", "click ConfirmBtn", "wait 2");
            Assert.True(play.Shows("RatingGuideView/ViewObject"));
            play.Do("click RatingGuideView/ViewObject/NoBtn", "frames 2");
            Assert.False(play.Shows("RatingGuideView/ViewObject"));
            // No stores today's day of the month, and the guide stays hidden for that day.
            Assert.Equal(DateTime.Now.Day, GameData.LastShowMainRatingGuideDay);
            // Setting the stored day to 0 lets the guide show again after the next game.
            GameData.LastShowMainRatingGuideDay = 0;
            play.Do("click StartGameBtn", "frames 2");
            play.DieAtTheEdge();
            play.Do("wait 8", "click ConfirmBtn", "wait 2", "click RatingGuideView/ViewObject/YesBtn", "frames 2");
            // Yes marks the game as rated and logs that the store page was opened.
            Assert.True(GameData.IsRated);
            Assert.Contains("[open url] https://play.google.com/store/apps/details?id=io.landsnake", play.Log);
        }
    }

    [Fact]
    public void ResultRatingPromptComesAfterFiveGames()
    {
        using (var play = new Play())
        {
            for (int game = 1; game <= 5; game++)
            {
                play.Do("click StartGameBtn", "frames 2");
                play.DieAtTheEdge();
                play.Do("wait 2.5");
                // The prompt shows 2.5 seconds after the death of the fifth game and after no game
                // before it.
                Assert.Equal(game == 5, play.Shows("ResultRatingView/ViewObject"));
                play.Do("wait 6", "click ConfirmBtn", "wait 2");
                // The rating guide can appear after confirm, and it is closed so that the next
                // game can start.
                if (play.Shows("RatingGuideView/ViewObject")) play.Do("click RatingGuideView/ViewObject/closeBtn");
            }
        }
    }

    [Fact]
    public void EscapeOpensTheQuitPopupNoClosesItYesEndsTheRoundOrTheProgram()
    {
        using (var play = new Play())
        {
            play.Do("key Escape", "frames 2");
            Assert.True(play.Shows("QuitPopup"));
            play.Do("click QuitNoBtn");
            Assert.False(play.Shows("QuitPopup"));
            // During a round, Yes ends the round and leaves the program running.
            play.Do("click StartGameBtn", "frames 2", "key Escape", "frames 2", "click QuitYesBtn", "frames 2");
            Assert.False(Play.GameField<Player>("LocalPlayer").IsAlive);
            Assert.False(Application.quitRequested);
            // From the menu, Yes asks the application to quit.
            play.Do("wait 8", "click ConfirmBtn", "wait 2", "key Escape", "frames 2", "click QuitYesBtn");
            Assert.True(Application.quitRequested);
        }
    }

    [Fact]
    public void NotEnoughGoldTipShowsAndCloses()
    {
        using (var play = new Play())
        {
            // A new session has no coins, so buying the fourth skin shows the tip.
            play.Do("click ShopBtn", "frames 2", "click SkinItem(Clone)#4", "frames 2");
            Assert.Equal("Not enough gold", play.Text("Tip"));
            play.Do("click TipView/ViewObject/CloseBtn", "frames 1");
            Assert.False(play.Shows("Tip"));
        }
    }

    [Fact]
    public void OlderTitleScreenHandlersRunAsTheirBodiesSay()
    {
        using (var play = new Play())
        {
            play.Do("send Game UIOpenSkins", "send Game UIUnlockAvator AvatorId#1", "frames 1");
            Assert.True(play.Shows("SingleItemBuy"));
            play.Do("send Game UIDoUnlockAvator", "frames 1");
            Assert.True(play.Shows("AvatarPurchasedAnim"));
            // Once the avatar is unlocked, the Lock child of the first avatar canvas is hidden.
            Assert.False(Play.GameField<GameObject[]>("avatorCanvas")[0].transform.Find("Lock").gameObject.activeSelf);
            Assert.False(play.Shows("SingleItemBuy"));
            play.Do("send Game UIShowControlSelection", "send Game UISwipeSelected", "send Game UIHideControlSelection", "frames 1");
            Assert.Equal(GameConfig.SwipeControl, GameData.ControlType);
            play.Do("send Game UIShowDemo", "send Game UIChangeDemo", "frames 1");
            Assert.True(play.Shows("Demo2"));
            // The remaining handlers are sent together, and only the end state is checked: help
            // hidden, store shown, local player alive and no exception logged.
            play.Do("send Game UIChangeDemo", "send Game UIChangeColorId", "send Game UIAvatorChanged", "send Game UISkinSelected",
                "send Game UICloseGameOverScreen", "send Game UIRateLater", "send Game UIRateNever", "send Game UIRateButton",
                "send Game UIStartBigger", "send Game UIShowLeaderboard", "send Game UIPurchaseItem 0", "send Game UIPurchaseItem 1",
                "send Game UIPurchaseItem 2", "send Game UIRestorePurchases", "send Game UIOpenStore", "send Game UIOpenStore2",
                "send Game UIStartTournament", "frames 2");
            Assert.False(play.Shows("HelpScreen"));
            Assert.True(play.Shows("StoreUI"));
            Assert.True(Play.GameField<Player>("LocalPlayer").IsAlive);
            Assert.DoesNotContain("[exception]", play.Log);
        }
    }
}
