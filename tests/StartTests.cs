using Xunit;

public class StartTests
{
    [Fact]
    public void BootShowsTheMainMenuWithBestScoreCoinsAndTrail()
    {
        using (var play = new Play())
        {
            var screen = play.Screen();
            Assert.Contains("BestScoreText: \"0%\"", screen);
            Assert.Contains("CurTrailImage: [image: 1]", screen);
            Assert.Equal("0", play.Text("CoinText"));
            Assert.True(play.Shows("StartGameBtn"));
            Assert.DoesNotContain("[exception]", play.Log);
        }
    }
}

public class EventChainTests
{
    [Fact]
    public void CoinChangeReachesBothHeaderCounters()
    {
        using (var play = new Play())
        {
            GameData.Coins = 250;
            play.Do("frames 2");
            Assert.Equal("250", play.Text("UserInfoView/ViewObject/CoinText"));
            Assert.Equal("250", play.Text("CoinView/ViewObject/CoinText"));
        }
    }

    [Fact]
    public void LanguageChangeRelabelsTheMenu()
    {
        using (var play = new Play())
        {
            Assert.Equal("Endless Mode ", play.Text("endlessMode"));
            GameData.CurrentLang = "fr";
            Assert.Equal("Mode infini", play.Text("endlessMode"));
        }
    }
}
