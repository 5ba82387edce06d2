/*
 * Checks that one menu reward video adds exactly 100 coins.
 */
using Xunit;

public class WidgetTests
{
    [Fact]
    public void MenuRewardVideoPaysOneHundredCoins()
    {
        using (var play = new Play())
        {
            play.Do("click RewardAdBtn", "frames 3");
            Assert.Equal(100, GameData.Coins);
        }
    }
}
