/*
 * Plays menu scenarios through GameRun and checks the printed screens, the PlayerPrefs text file
 * and the binary save files in the run's data folder. Screens cuts the output at each screen
 * command, Prefs reads the preferences file, and Field deserializes a save file and reads one
 * field, public or not, by reflection. Several tests call Play more than once on one run, so later
 * launches start from the data the earlier ones saved.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;
using Xunit;

// The menu jobs, played through the start: main menu, options, cash shop, promo code, news, rate me, events.
public class MenuTests
{
    /// <summary>
    /// Skip(1) drops the text printed before the first screen command, so each entry holds what one
    /// screen command printed.
    /// </summary>
    static string[] Screens(string output) { return output.Split("> screen").Skip(1).ToArray(); }

    static string Prefs(GameRun run) { return File.ReadAllText(Path.Combine(run.DataPath, "PlayerPrefs.txt")); }

    /// <summary>
    /// The value comes back boxed, so the asserts compare it with an int or a float of the same
    /// type as the field.
    /// </summary>
    static object Field(GameRun run, string file, string field)
    {
        using FileStream stream = File.OpenRead(Path.Combine(run.DataPath, file));
        object data = new BinaryFormatter().Deserialize(stream);
        return data.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(data);
    }

    [Fact]
    public void MainMenuLeadsToGameAndHangarAndAsksBeforeQuitting()
    {
        using var run = new GameRun();
        // Each Play is a separate launch, and the loading screen comes between the menu and the
        // target scene.
        Assert.Matches(@"scene: LoadingScreen .*\s+.*\s+scene: Game", run.Play("click Play", "wait 1"));
        Assert.Matches(@"scene: LoadingScreen .*\s+.*\s+scene: Shop", run.Play("click Upgrades", "wait 1"));
        string output = run.Play("key Escape", "wait 1", "screen", "click Cancel", "wait 1", "screen",
            "click SocialIconFacebook", "click SocialIconTwitter", "key Escape", "wait 1", "click Yes", "wait 1", "screen");
        string[] screens = Screens(output);
        // There are three screen commands but only two screens, because Yes quits before the last
        // one runs: the first screen holds the quit question and the second the menu after Cancel.
        Assert.Equal(2, screens.Length);
        Assert.Contains("Do you really want to quit?", screens[0]);
        Assert.Contains("[Play]", screens[1]);
        Assert.Contains("OpenURL http://www.facebook.com/", output);
        Assert.Contains("OpenURL http://twitter.com/", output);
    }

    [Fact]
    public void OptionsAreSavedAndCreditsReturn()
    {
        using var run = new GameRun();
        string output = run.Play("click Options", "wait 0.1", "click Music", "click Sound", "click Controls", "wait 0.1", "click Back",
            "click Credits", "wait 0.1", "screen", "click Back", "wait 0.1", "screen");
        Assert.Contains("Thank you for playing!", Screens(output)[0]);
        Assert.Contains("[Play]", Screens(output)[1]);
        string screen = Screens(run.Play("click Options", "wait 0.1", "screen"))[0];
        // Music and Sound were each clicked once, and a new launch shows the saved levels.
        Assert.Matches(@"\[Music\]\s+0%\s+\[Sound\]\s+75%\s+\[Controls\]\s+Drag", screen);
    }

    [Fact]
    public void FreeOffersPayTenCrystalsOnceEachAndNoPaidPackIsListed()
    {
        using var run = new GameRun();
        string[] screens = Screens(run.Play("click Shop", "wait 0.1", "screen", "click Facebook", "wait 2", "click Twitter", "wait 2", "screen",
            "click Back", "wait 0.1", "screen"));
        // The first screen lists only Back and the two free offers; once both are taken only Back
        // is left.
        Assert.Equal(new[] { "[Back]", "[Facebook]", "[Twitter]" }, Regex.Matches(screens[0], @"\[.*\]").Select(m => m.Value));
        Assert.Equal(new[] { "[Back]" }, Regex.Matches(screens[1], @"\[.*\]").Select(m => m.Value));
        Assert.Contains("[Play]", screens[2]);
        // Each offer paid 10, so the pocket file holds 20.
        Assert.Equal(20, Field(run, "Pocket.sav", "m_GoldCrystal"));
        // A new launch no longer offers Facebook, and the gold stays at 20.
        Assert.DoesNotContain("[Facebook]", Screens(run.Play("click Shop", "wait 0.1", "screen"))[0]);
        Assert.Equal(20, Field(run, "Pocket.sav", "m_GoldCrystal"));
    }

    [Fact]
    public void PromoCodesAreRefusedInOnePopupAfterAnotherMenuVisit()
    {
        using var run = new GameRun();
        string[] screens = Screens(run.Play("click Upgrades", "wait 1", "click Menu", "wait 2", "click PromoCodeButton", "wait 0.1",
            "type InputField ABC123", "click Send", "wait 1", "screen", "click OK", "wait 1", "type InputField", "click Send", "wait 1", "screen"));
        // Each screen must show the refusal exactly once, so a second popup is not stacked on the
        // first; the second send uses an empty code.
        foreach (string screen in screens)
            Assert.Single(Regex.Matches(screen, "This code is not valid."));
    }

    [Fact]
    public void NewsIsReadOnceAndRateMeComesAfterHalfAnHourUntilRated()
    {
        using var run = new GameRun();
        string output = run.Play("click NewsButton", "wait 0.1", "screen", "click Back", "wait 0.1", "objects",
            "click Upgrades", "wait 1800", "click Menu", "wait 2", "screen", "click Rate", "wait 1.5");
        Assert.Contains("Promo codes can be entered", Screens(output)[0]);
        // Only the objects listing is searched; once the news is read it holds no Unread marker.
        Assert.DoesNotContain("Unread", output.Split("> objects")[1].Split("> click Upgrades")[0]);
        Assert.Contains("please take a moment to rate", Screens(output)[1]);
        Assert.Contains("OpenURL http://play.google.com/store/apps/", output);
        Assert.Equal(-1f, Field(run, "Records.sav", "m_TotalPlayedTime"));
        // Rating stores -1 as the played time and pays 10 crystals.
        Assert.Equal(10, Field(run, "Pocket.sav", "m_GoldCrystal"));
        Assert.Contains("NewsVersionReaded", Prefs(run));
    }

    [Fact]
    public void GoldRushAfterTenMinutesDoublesTheNextGamesDropAndTheRouletteSpinsWithoutPaying()
    {
        using var run = new GameRun();
        // Ten minutes pass before the menu is entered again, and that visit shows the Gold Rush
        // popup.
        string output = run.Play("wait 600", "click Upgrades", "wait 1", "click Menu", "wait 2", "screen", "click OK",
            "click RouletteButton", "wait 0.1", "objects", "click Launch", "wait 5", "objects");
        Assert.Contains("Gold Rush", Screens(output)[0]);
        Assert.Contains("GoldDropMultiplier\t2", Prefs(run));
        string[] wheel = Regex.Matches(output, @"Roulette \[Roulette\] at \(.*\)").Select(m => m.Value).ToArray();
        // The wheel's printed position differs after Launch, so it turned.
        Assert.NotEqual(wheel[0], wheel[1]);
        Assert.DoesNotContain("\nGift [", output);
        // No pocket file is written, so the spin paid nothing.
        Assert.False(File.Exists(Path.Combine(run.DataPath, "Pocket.sav")));
        run.Play("click Play", "wait 2");
        // Playing the next game sets the multiplier back to 1.
        Assert.Contains("GoldDropMultiplier\t1", Prefs(run));
    }
}
