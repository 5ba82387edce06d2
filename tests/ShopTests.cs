/*
 * Checks the shop and coin flows by driving the running game through Play, which clicks objects by
 * name, advances frames and returns screen text, log lines and command answers. Each test opens a
 * fresh Play in a using block and starts with zero coins and no paid store answer. The tests then
 * assert on GameData, the local player's round fields and which named objects show.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>Shop, skins, trail colour, coins, coin packs and remove-ads.</summary>
public class ShopTests
{
    /// <summary>
    /// Reads the game's LocalPlayer field on every access, so after StartGameBtn it returns that
    /// round's player.
    /// </summary>
    static Player Local { get { return Play.GameField<Player>("LocalPlayer"); } }

    [Fact]
    public void ShopOpensOnSkinsSwitchesTabsAndCloses()
    {
        using (var play = new Play())
        {
            // The shop opens on the skins tab, and skin items and gold products never show
            // together. Closing it returns to the main menu's start button.
            play.Do("click ShopBtn", "frames 2");
            Assert.True(play.Shows("SkinItem(Clone)"));
            play.Do("click GoldTab", "frames 2");
            Assert.False(play.Shows("SkinItem(Clone)"));
            play.Do("click SkinTab", "frames 2");
            Assert.True(play.Shows("SkinItem(Clone)"));
            Assert.False(play.Shows("GoldProduct(Clone)"));
            play.Do("click ShopView/ViewObject/CloseBtn", "frames 2");
            Assert.False(play.Shows("SkinItem(Clone)"));
            Assert.True(play.Shows("StartGameBtn"));
        }
    }

    [Fact]
    public void SkinIsBoughtWithEnoughCoinsKeptAfterARestartAndWornNextRound()
    {
        using (var play = new Play())
        {
            play.Do("click ShopBtn", "frames 2");
            Assert.Contains("CostText: \"3000\"", play.Screen());
            // Item #4 is the fourth SkinItem clone and costs 3000. With zero coins the click only
            // shows the tip and keeps avatar 0.
            play.Do("click SkinItem(Clone)#4", "frames 2");
            Assert.Equal("Not enough gold", play.Text("Tip"));
            Assert.Equal(0, GameData.LocalPlayerAvatorId);
            GameData.Coins = 3500;
            // The tip is closed before clicking again, and 3500 − 3000 leaves the 500 asserted
            // next.
            play.Do("frames 2", "click TipView/ViewObject/CloseBtn", "click SkinItem(Clone)#4", "frames 2");
            Assert.Equal(500, GameData.Coins);
            // Bought, then chosen by a second click.
            play.Do("click SkinItem(Clone)#4", "frames 2");
            // The fourth item maps to avatar id 3, which the next round's player wears as FaceId
            // 3.
            Assert.Equal(3, GameData.LocalPlayerAvatorId);
            play.Do("click ShopView/ViewObject/CloseBtn", "click StartGameBtn", "frames 2");
            Assert.Equal(3, Local.FaceId);
            play.Restart();
            play.Do("click ShopBtn", "frames 2");
            // After Restart the fourth item's UnlockObj stays hidden, so the purchase survived the
            // restart.
            var fourth = EngineLoop.SceneObjects.Where(g => g.name == "SkinItem(Clone)").ElementAt(3);
            Assert.False(fourth.transform.Find("UnlockObj").gameObject.activeSelf);
        }
    }

    [Fact]
    public void TrailColourCyclesWrapsAndColoursTheNextRound()
    {
        using (var play = new Play())
        {
            // The trail image starts at 1 and the first click gives 2. MaterialsCount − 1 more
            // clicks wrap back to 1. Two further clicks reach image 3, which the round reports as
            // TrailColorId 2.
            play.Do("click ChangeTrailBtn", "frames 1");
            Assert.Contains("CurTrailImage: [image: 2]", play.Screen());
            for (int i = 1; i < Settings.MaterialsCount; i++) play.Do("click ChangeTrailBtn");
            Assert.Contains("CurTrailImage: [image: 1]", play.Screen());
            play.Do("click ChangeTrailBtn", "click ChangeTrailBtn", "click StartGameBtn", "frames 2");
            Assert.Equal(2, Local.TrailColorId);
        }
    }

    [Fact]
    public void CoinBalanceAndMenuTipsFollowEveryChange()
    {
        using (var play = new Play())
        {
            // Adding 3000 coins shows BuySkinTip. Dropping to 500 hides it, so the tip's threshold
            // lies above 500 and at most 3000. Both coin labels follow each change after two
            // frames.
            var skinTip = EngineLoop.SceneObjects.First(g => g.name == "BuySkinTip");
            Assert.False(skinTip.activeSelf);
            GameData.Coins += 3000;
            play.Do("frames 2");
            Assert.True(skinTip.activeSelf);
            Assert.Equal("3000", play.Text("UserInfoView/ViewObject/CoinText"));
            GameData.Coins -= 2500;
            play.Do("frames 2");
            Assert.False(skinTip.activeSelf);
            Assert.Equal("500", play.Text("CoinView/ViewObject/CoinText"));
        }
    }

    [Fact]
    public void CoinPackIsListedUnpaidChangesNothingAndPaidAddsItsCoinsOnce()
    {
        using (var play = new Play())
        {
            play.Do("click ShopBtn", "frames 2", "click GoldTab", "frames 2");
            var screen = play.Screen();
            foreach (var pack in GameConfig.GoogleStoreProducts)
                Assert.Contains("PriceText: \"" + pack.PriceDes + "\"\n" + new string(' ', 10) + "GoldText: \"" + pack.GoldNum + "\"", screen.Replace("\r", ""));
            play.Do("click GoldProduct(Clone)#1", "frames 2");
            Assert.Contains("Purchase Failed", play.Log);
            Assert.Equal(0, GameData.Coins);
            UnityPurchasing.AnswerPaidInTests(true);
            // With paid answers on, GoldProduct #1 credits exactly the first pack's GoldNum, once.
            play.Do("click GoldProduct(Clone)#1", "frames 3");
            Assert.Equal(GameConfig.GoogleStoreProducts[0].GoldNum, GameData.Coins);
        }
    }

    [Fact]
    public void RemoveAdsUnpaidChangesNothingPaidHidesTheButtonAndTheResultAds()
    {
        using (var play = new Play())
        {
            play.Do("click NoAdBtn", "frames 2");
            Assert.False(GameData.NoAds);
            Assert.True(play.Shows("NoAdBtn"));
            UnityPurchasing.AnswerPaidInTests(true);
            play.Do("click NoAdBtn", "frames 3");
            Assert.True(GameData.NoAds);
            Assert.False(play.Shows("NoAdBtn"));
            // After a paid removal, dying and waiting 2.1 seconds reaches ConfirmBtn with neither
            // LoadDataObj nor FacebookNativeView shown.
            play.Do("click StartGameBtn", "frames 2");
            play.DieAtTheEdge();
            play.Do("wait 2.1");
            Assert.True(play.Shows("ConfirmBtn"));
            Assert.False(play.Shows("ResultView/ViewObject/LoadDataObj"));
            Assert.False(play.Shows("FacebookNativeView/ViewObject"));
        }
    }
}
