using Xunit;

public class WidgetTests
{
    [Fact]
    public void ClickOnAButtonReachesItsListener()
    {
        using (var play = new Play())
        {
            play.Do("click ShopBtn", "frames 2");
            Assert.True(play.Shows("SkinTab"));
            Assert.False(play.Shows("StartGameBtn"));
        }
    }

    [Fact]
    public void ChoosingATabCallsBackWithItsIndex()
    {
        using (var play = new Play())
        {
            play.Do("click ShopBtn", "frames 2", "click GoldTab", "frames 2");
            Assert.True(play.Shows("GoldProduct(Clone)"));
            Assert.False(play.Shows("SkinItem(Clone)"));
        }
    }

    [Fact]
    public void MenuRewardVideoPaysOneHundredCoins()
    {
        using (var play = new Play())
        {
            play.Do("click RewardAdBtn", "frames 3");
            Assert.Equal(100, GameData.Coins);
        }
    }

    [Fact]
    public void CrossingAScoreThresholdAsksForItsUnlock()
    {
        using (var play = new Play())
        {
            GameData.InfiniteBestScore = 6f;
            play.Do("frames 3");
            Assert.Contains("lbac UnLockAc:" + GameConfig.ScoreAchievementMap[GameType.Infinite][0].AchievementId, play.Log);
            Assert.DoesNotContain("lbac UnLockAc:" + GameConfig.ScoreAchievementMap[GameType.Infinite][1].AchievementId, play.Log);
        }
    }

    [Fact]
    public void AchievementRewardIsPaidOnce()
    {
        using (var play = new Play())
        {
            var config = GameConfig.ScoreAchievementMap[GameType.Infinite][0];
            for (int i = 0; i < 2; i++)
            {
                AppMgr.Instance.EventMgr.QueueEvent(new ParamEvent<string>(EventEnums.GetAcReward, config.AchievementId));
                play.Do("frames 2");
            }
            Assert.Equal(config.RewardCoin, GameData.Coins);
            play.Restart();
            Assert.True(GameData.UserAcRewardData.RewardMap[config.AchievementId]);
        }
    }
}
