/*
 * Drives the hangar with scripted inputs on a GameRun and checks the crystal counts, buttons and
 * object lines it prints. Each script goes through Shop, so it opens Upgrades first; Then joins
 * Crystals, BuySimpleGun and other steps in order. Results come from "screen" dumps, split at each
 * Shop header, or from "objects" lines matched against the two gun positions.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// The hangar's jobs, from the main menu's "Upgrades", at the screen pixels `objects` prints for the hangar's layout.
public class ShopTests
{
    /// <summary>
    /// The bought gun while it still has DragAndDrop, at the inventory spot that screen point 332
    /// 400 grabs.
    /// </summary>
    const string InventoryGun = @"SimpleGun\(Clone\) \[[^\]]*DragAndDrop\] at \(0,2\.55\)";
    /// <summary>
    /// The same gun in the equipped slot, where a drag released at 139 437 drops it.
    /// </summary>
    const string EquippedGun = @"SimpleGun\(Clone\) \[[^\]]*DragAndDrop\] at \(-0\.46,0\.13\)";

    static string[] Shop(params string[] commands) { return new[] { "click Upgrades", "wait 2" }.Concat(commands).ToArray(); }

    /// <summary>
    /// Each key P adds ten crystals: in the buying test two presses pay for the 10-crystal gun and
    /// leave [10].
    /// </summary>
    static string[] Crystals(int tens) { return Enumerable.Repeat("key P", tens).ToArray(); }

    // Opens the gun shop, picks the simple gun (10 crystals) and buys it into the inventory.
    static readonly string[] BuySimpleGun = { "click Guns", "wait 1.5", "touch 372 600", "release", "wait 1.5", "click Buy", "wait 1.5" };

    static string[] Then(params string[][] parts) { return parts.SelectMany(p => p).ToArray(); }

    [Fact]
    public void EquippedAndStoredGunsComeBackAfterARestart()
    {
        using var run = new GameRun();
        // Ten crystals buy the gun, which is then dragged from its inventory spot to the slot; the
        // later Play calls check where it stays.
        run.Play(Shop(Then(Crystals(1), BuySimpleGun, new[] { "touch 332 400", "move 200 420", "move 139 437", "release", "wait 1" })));
        Assert.Matches(EquippedGun, run.Play(Shop("objects")));
        run.Play(Shop("touch 139 437", "move 250 400", "move 332 400", "release", "wait 1"));
        Assert.Matches(InventoryGun, run.Play(Shop("objects")));
    }

    [Fact]
    public void BuyingAGunTakesItsPriceOrOpensTheCashShop()
    {
        using var run = new GameRun();
        // The first Buy comes with no crystals, so it opens the cash shop; Back returns, two key P
        // give 20, and the second Buy leaves 10.
        string output = run.Play(Shop("click Guns", "wait 1.5", "touch 372 600", "release", "wait 1.5", "screen", "click Buy", "wait 0.5", "screen", "click Back",
            "key P", "key P", "click Buy", "wait 1", "screen"));
        // Text before the first header lands in screens[0], so screens[1] is the first dump.
        string[] screens = Regex.Split(output, "--- Shop ---");
        Assert.Matches(@"\n[1-9]\.0\n", screens[1]);
        Assert.Contains("\nShop\n", screens[2]);
        Assert.Contains("[Back]", screens[2]);
        Assert.Contains("[10]", screens[3]);
        output = run.Play(Shop("objects", "screen"));
        Assert.Matches(InventoryGun, output);
        Assert.Contains("[10]", output);
    }

    [Fact]
    public void AGunUpgradeIsPaidThenFinishedForCrystalsOrByWaitingAndHasNoDialogWithAdsOff()
    {
        using var run = new GameRun();
        // 50 − 10 for the gun = 40; Buy plus Pay 6 leaves 24, so the first upgrade costs 10; the
        // next Buy leaves 4 (cost 20); after 40 more, the third leaves 4 again (cost 40).
        string output = run.Play(Shop(Then(Crystals(5), BuySimpleGun, new[] { "touch 332 400", "release", "wait 1",
            "click Buy", "click Pay 6", "wait 1", "screen", "click Buy", "wait 1", "screen", "wait 60", "screen" },
            Crystals(4), new[] { "key L", "click Buy", "wait 1", "screen" })));
        string[] screens = Regex.Split(output, "--- Shop ---");
        Assert.Contains("[24]", screens[1]);
        Assert.Contains("[Sell (10)]", screens[1]);
        Assert.Contains("[4]", screens[2]);
        Assert.Contains("Upgrading", screens[2]);
        Assert.Contains("[Sell (20)]", screens[3]);
        Assert.Contains("[4]", screens[4]);
        Assert.Matches(@"\[01:5\d\]", screens[4]);
        Assert.DoesNotContain("Upgrading", screens[4]);
    }

    [Fact]
    public void NanotechnologyIsBoughtAndRemovedAndTheGunSold()
    {
        using var run = new GameRun();
        // 70 − 10 = 60; the 50 button leaves 10 and adds BonusCross; after 20 more, removing it
        // costs 25 and leaves 5, and selling adds 5 back to 10.
        string output = run.Play(Shop(Then(Crystals(7), BuySimpleGun, new[] { "touch 332 400", "release", "wait 1", "click 50", "wait 0.5", "screen" },
            Crystals(2), new[] { "click BonusCross", "click 25", "wait 1", "screen", "click Sell (5)", "click Yes", "wait 1", "screen", "objects" })));
        string[] screens = Regex.Split(output, "--- Shop ---");
        Assert.Contains("[10]", screens[1]);
        Assert.Contains("[BonusCross]", screens[1]);
        Assert.Contains("[Sell (30)]", screens[1]);
        Assert.Contains("[5]", screens[2]);
        Assert.DoesNotContain("[BonusCross]", screens[2]);
        Assert.Contains("[10]", screens[3]);
        Assert.DoesNotMatch(@"SimpleGun\(Clone\) \[[^\]]*DragAndDrop\]", screens[3]);
    }

    [Fact]
    public void TheGunSlotUpgradeOpensAThirdAnchor()
    {
        using var run = new GameRun();
        run.Play(Shop(Then(Crystals(25), new[] { "click Spaceship", "wait 1", "click Buy", "click 00:59", "wait 1", "click Buy", "click Pay 60", "wait 1", "click Back", "wait 1" })));
        string output = run.Play(Shop("screen", "objects"));
        Assert.Contains("[40]", output);
        Assert.Contains("Anchor 03 [Anchor", output);
    }

    [Fact]
    public void MenuGoesBackAndPlayFliesTheEquippedGuns()
    {
        using var run = new GameRun();
        string output = run.Play(Shop(Then(Crystals(1), BuySimpleGun, new[] { "touch 332 400", "move 139 437", "release", "wait 1",
            "click Menu", "wait 1", "click Upgrades", "wait 2", "click Play", "wait 3", "objects" })));
        Assert.Matches(new Regex("scene: Shop.*scene: MainMenu.*scene: Shop.*scene: Game", RegexOptions.Singleline), output);
        // Only objects after the Game scene count, and the component list must be exactly these
        // three, so a gun still carrying DragAndDrop fails.
        Assert.Matches(@"SimpleGun\(Clone\) \[SpriteRenderer,BoxCollider2D,SimpleGun\]", output.Substring(output.IndexOf("scene: Game")));
    }
}
