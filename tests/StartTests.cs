/*
 * Checks the boot screen and the command line that Play reads, including its limits and error
 * answers.
 */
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

    [Fact]
    public void SendReachesOnlyAButtonsUIMethods()
    {
        using (var play = new Play())
        {
            // send refuses methods that are not a button's UI* method, so AddCoins leaves the
            // coins at 0.
            Assert.Contains("only a button's UI* method", play.Do("send Game AddCoins 5000", "send MainMenu OnFBLoginSuccess", "frames 2"));
            Assert.Equal(0, GameData.Coins);
            play.Do("send Game UIOpenStore");
            Assert.True(play.Shows("StoreUI"));
            // An object argument takes click's forms; one that names nothing calls nothing.
            play.Do("send Game UIOpenSkins");
            // Index 99 is past the 30 active AvatorId objects, so send answers with that count and
            // throws nothing.
            var answer = play.Do("send Game UIUnlockAvator AvatorId#99");
            Assert.Contains("has only 30 active", answer);
            Assert.DoesNotContain("[exception]", answer);
            // With zero coins, unlocking avatar #4 opens NoCoinsPopup.
            play.Do("send Game UIUnlockAvator AvatorId#4", "send Game UIDoUnlockAvator");
            Assert.True(play.Shows("NoCoinsPopup"));
        }
    }

    [Fact]
    public void AWrongArgumentAnswersALineAndTheNextCommandRuns()
    {
        using (var play = new Play())
        {
            // The argument exceeds Int32.MaxValue and gets a "bad command" line, and the following
            // help still answers.
            Assert.Contains("bad command", play.Do("send Game UIPurchaseItem 99999999999"));
            Assert.Contains("frames N", play.Do("help"));
        }
    }
}
