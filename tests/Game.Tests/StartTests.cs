/*
 * Starts a run, presses Space and checks that the splash scenes lead to the main menu with its
 * buttons and no exception.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstSceneGoesThroughSplashScreenToMainMenu()
    {
        using var run = new GameRun();
        string output = run.Play("key Space", "screen");
        Assert.Matches(@"scene: SplashScreen9Game \(at 0\.00 s\)\s+scene: SplashScreen \(at 2\.0\d s\)\s+scene: MainMenu", output);
        // Buttons are searched only after the MainMenu header, so earlier output cannot satisfy
        // them.
        foreach (string button in new[] { "Shop", "Play", "Upgrades", "Options", "Credits", "SocialIconFacebook", "SocialIconTwitter", "NewsButton", "PromoCodeButton" })
            Assert.Contains("[" + button + "]", output.Substring(output.IndexOf("--- MainMenu ---")));
        // Space, the speed key, does nothing where there is no ship.
        Assert.DoesNotContain("Exception", output);
    }
}
