using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;
using Xunit;

// The battle's jobs, played from the main menu; touches at the screen pixels `objects` prints for the Game scene (480 x 800).
public class GameTests
{
    // In the hangar: 10 crystals (P), the simple gun bought and dropped on the first anchor, then the hangar's Play.
    static readonly string[] ArmedPlay = { "click Upgrades", "wait 2", "key P", "click Guns", "wait 1.5", "touch 372 600", "release", "wait 1.5",
        "click Buy", "wait 1.5", "touch 332 400", "move 200 420", "move 139 437", "release", "wait 1", "click Play", "wait 3" };

    // A touch when the start bar is at its bottom ("Seriously?"): the ship cruises at its own speed.
    static readonly string[] SlowLaunch = { "touch 240 300", "release" };

    // A touch when the start bar is full: a perfect launch.
    static readonly string[] PerfectLaunch = { "wait 2.5", "touch 240 300", "release" };

    // The finger sweeps the field from side to side, low on the screen, stride pixels every tenth of a second.
    static IEnumerable<string> Sweep(int steps, int stride)
    {
        yield return "touch 240 250";
        for (int i = 1; i <= steps; i++)
        {
            int x = i * stride % 480;
            yield return "move " + (i * stride / 480 % 2 == 1 ? 480 - x : x) + " 250";
            yield return "wait 0.1";
        }
    }

    // In the hangar: two gatling guns bought with the crystals P gives, dropped on the two anchors and upgraded to the top
    // (each wait paid), then the hangar's Play.
    static IEnumerable<string> StrongShipPlay()
    {
        var commands = new List<string> { "click Upgrades", "wait 2" };
        commands.AddRange(Enumerable.Repeat("key P", 760));
        for (int gun = 0; gun < 2; gun++)
            commands.AddRange(new[] { "click Guns", "wait 1.5", "touch 372 600", "release", "wait 1.5", "click >", "wait 0.5", "click >", "wait 0.5", "click >", "wait 0.5", "click Buy", "wait 1.5" });
        commands.AddRange(new[] { "click Close", "wait 1.5", "touch 332 370", "move 200 365", "move 139 363", "release", "wait 1",
            "touch 332 400", "move 200 420", "move 139 437", "release", "wait 1" });
        foreach (string anchor in new[] { "139 437", "139 363" })
        {
            commands.AddRange(new[] { "touch " + anchor, "release", "wait 1" });
            for (int level = 0; level < 8; level++)
                commands.AddRange(new[] { "click Buy", "wait 0.5", "click Pay " + 60 * (level % 4 + 1), "wait 0.5" });
            commands.AddRange(new[] { "click Back", "wait 1" });
        }
        commands.AddRange(new[] { "click Play", "wait 3" });
        return commands;
    }

    static string[] Commands(params IEnumerable<string>[] parts) { return parts.SelectMany(p => p).ToArray(); }

    static int Number(string output, string pattern) { return int.Parse(Regex.Match(output, pattern).Groups[1].Value); }

    [Fact]
    public void CampaignRunKillsEnemiesAndTheBossThenPaysTheCrystalsAtGameOver()
    {
        using var run = new GameRun();
        string output = run.Play(Commands(ArmedPlay, SlowLaunch, Sweep(800, 4), new[] {
            // The boss of stage 1 comes to the middle; the ship shoots it from below, then rams it.
            "move 240 250", "wait 20", "move 240 560", "wait 3", "move 240 250", "wait 5", "screen",
            "key K", "wait 3", "screen", "click OK", "wait 2", "screen", "click OK", "wait 1", "screen", "click Upgrades", "wait 3", "screen" }));

        Assert.Contains("Analytics event: Game/StartBar/Seriously?", output);
        Assert.Contains("Level - 2", output);
        int crystals = Number(output, @"You got\n(\d+)\n");
        Assert.True(crystals > 0);
        int distance = Number(output, @"Distance\n(\d+) km");
        Assert.True(distance > 2000);
        // A wave shot down to its last ship scores a chain combo: the score is above distance / 2, and it is the record.
        Assert.Contains("Analytics event: Game/ChainCombo", output);
        Assert.True(Number(output, @"Score\n(\d+)\nRecord\n\1\n") > distance / 2);
        // The leaderboard is skipped in the first games; the new-item screen leads to the quests.
        Assert.Contains("Ultimate unlocked!", output);
        Assert.Matches(@"Quests\n[^\[]*\[Retry\]\n\[Upgrades\]", output);
        Assert.Contains("scene: Shop", output);
        // The pocket holds the run's crystals and the reward of the completed distance quest.
        Assert.Contains("[" + (crystals + 5) + "]", output.Substring(output.LastIndexOf("--- Shop ---")));
        Assert.True(File.Exists(Path.Combine(run.DataPath, "Records.sav")));
    }

    [Fact]
    public void TheLeaderboardOffersASignInThatFailsAndTheAdIsSkipped()
    {
        using var run = new GameRun();
        // From the 30th game on, the leaderboard asks for the sign-in and an ad is due after every game.
        File.WriteAllText(Path.Combine(run.DataPath, "PlayerPrefs.txt"), "f\tmusic\t1\nf\tsound\t0.5\ni\tGameCount\t30\n");
        string output = run.Play("click Play", "wait 3", "touch 240 300", "release", "wait 2", "key K", "wait 2", "click OK", "wait 1", "screen",
            "click Connect", "wait 1", "screen", "click OK", "wait 1", "click Maybe later", "wait 2", "screen");

        Assert.Matches(@"Leaderboard\nConnect to compare[^\n]*\n[^\n]*\n\[Maybe later\]\n\[Connect\]", output);
        Assert.Contains("Failure\nThe operation could not be completed: No session.\n[OK]", output);
        Assert.Contains("Analytics event: Game/Ads/Skipped", output);
        Assert.Contains("New item!", output.Substring(output.LastIndexOf("--- Game ---")));
        Assert.Contains("GameCount\t31", File.ReadAllText(Path.Combine(run.DataPath, "PlayerPrefs.txt")));
    }

    [Fact]
    public void PauseStopsTheRunResumeGoesOnAndRetryStartsAgain()
    {
        using var run = new GameRun();
        string output = run.Play("click Play", "wait 3.5", "touch 240 300", "release", "wait 4", "key Escape", "screen", "wait 3", "screen",
            "click Resume", "wait 2", "screen", "click PauseButton", "click Retry", "wait 1", "screen");

        MatchCollection flown = Regex.Matches(output, @"\n(\d+)/1000\n");
        Assert.Equal(flown[0].Value, flown[1].Value);
        Assert.True(int.Parse(flown[2].Groups[1].Value) > int.Parse(flown[1].Groups[1].Value));
        Assert.Contains("[Resume]", output);
        Assert.Contains("Analytics event: Game/Pause", output);
        Assert.Equal(2, Regex.Matches(output, "scene: Game").Count);
        Assert.Contains("Touch to launch", output.Substring(output.LastIndexOf("--- Game ---")));
    }

    [Fact]
    public void QuestsProgressInPlayPayTheirRewardsAndAreKept()
    {
        using var run = new GameRun();
        // A perfect launch reaches the speed and the distance of the first quests; the quest dialog's Retry rotates them.
        string output = run.Play(Commands(new[] { "click Play", "wait 0.5" }, PerfectLaunch, new[] { "wait 3", "screen", "key K", "wait 3", "screen",
            "click OK", "wait 2", "click OK", "wait 1", "click Retry", "wait 1", "screen" }));
        Assert.Matches(@"0/30\n1000/1000\n300/300", output);
        Assert.Contains("Quest/Completed/Speed: 300", output);
        Assert.Contains("Quest/Completed/Distance: 1000", output);
        Assert.Matches(@"Touch to launch\n0/30\n0/30\n0/2000", output);

        // The next start shows the kept quests and the pocket holds both rewards.
        output = run.Play("click Play", "wait 1", "key Escape", "screen", "click Upgrades", "wait 3", "screen");
        Assert.Matches(@"2/\d+ Quests completed", output);
        Assert.Matches(@"Touch to launch\n0/30\n0/30\n0/2000", output);
        Assert.Contains("[10]", output.Substring(output.LastIndexOf("--- Shop ---")));
    }

    [Fact]
    public void TheLastQuestsCompleteWithNoQuestLeftToFollow()
    {
        using var run = new GameRun();
        // Every quest done but the first three: speed and distance complete in play and leave their places empty.
        var quests = new Saver.QuestsData { m_AtivatedQuest = new List<int> { 0, 1, 2 }, m_CompletedQuestCount = 53 };
        for (int i = 0; i < 56; i++) quests.m_Quests.Add(new Saver.QuestData { m_IsCompleted = i > 2 });
        using (var file = File.Create(Path.Combine(run.DataPath, "Quests.sav")))
            new BinaryFormatter().Serialize(file, quests);
        string output = run.Play(Commands(new[] { "click Play", "wait 0.5" }, PerfectLaunch, new[] { "wait 3", "key K", "wait 3",
            "click OK", "wait 2", "click OK", "wait 1", "click Retry", "wait 1", "key Escape", "screen" }));
        Assert.DoesNotContain("Exception", output);
        Assert.Equal(2, Regex.Matches(output, "scene: Game").Count);
        Assert.Matches(@"56/56 Quests completed(.|\n)*Touch to launch\n0/30\n> quit", output);
    }

    [Fact]
    public void AShotDownShipBreaksIntoPiecesThatDriftAndFade()
    {
        using var run = new GameRun();
        string output = run.Play(Commands(ArmedPlay, SlowLaunch, Sweep(80, 8), new[] { "objects", "wait 0.5", "objects", "key K", "wait 7", "objects" }));
        string[] lists = output.Split("> objects");
        Match piece = Regex.Match(lists[1], @"\n(obj\d\(Clone\)\(Clone\)) \[Rigidbody2D,Debris,MeshRenderer,MeshFilter,PolygonCollider2D\] at (\S+)");
        Assert.True(piece.Success);
        Assert.Contains("_broken []", lists[1]);
        Assert.DoesNotContain(piece.Groups[2].Value, lists[2]);
        Assert.DoesNotContain("Debris", lists[3]);
    }

    [Fact]
    public void UnlockedUltimateSpecialShipsAndTheirBoostsWorkInARun()
    {
        using var run = new GameRun();
        // A player who has unlocked the ultimate and the first three special ships.
        var records = new Saver.RecordsData { m_BestDistance = 7000, m_IsUltimateActive = true, m_IsBomberActive = true, m_IsAidShipActive = true, m_IsEnergyserActive = true };
        using (var file = File.Create(Path.Combine(run.DataPath, "Records.sav")))
            new BinaryFormatter().Serialize(file, records);
        // The ship stays in the middle and shoots what comes down; every 30 seconds the finger taps the ultimate button.
        IEnumerable<string> play = Enumerable.Repeat(new[] { "wait 30", "release", "touch 240 40", "release", "touch 240 250" }, 8).SelectMany(c => c);
        string output = run.Play(Commands(ArmedPlay, SlowLaunch, new[] { "touch 240 250" }, play));

        foreach (string hit in new[] { "Game/Ultimate", "Game/AidBoost", "Game/EnergyBoost", "Game/NuclearExplosion" })
            Assert.Contains("Analytics event: " + hit, output);
    }

    [Fact]
    public void AfterTheLastBossTheEndAnimationUnlocksTheSkinAndSurvivalBegins()
    {
        using var run = new GameRun();
        // The ship stays in the middle, its speed pushed up with Space and its life restored with L, through the ten stages.
        IEnumerable<string> fly = Enumerable.Range(0, 3000).Select(i => i % 300 == 0 ? "key L" : "key Space")
            .Concat(Enumerable.Repeat(new[] { "wait 3", "key L" }.Concat(Enumerable.Repeat("key Space", 60)), 30).SelectMany(c => c));
        string output = run.Play(Commands(StrongShipPlay(), new[] { "touch 240 300", "release", "touch 240 250" }, fly, new[] { "screen" }));

        Assert.Contains("Analytics event: Game/Stage/stage/11", output);
        Assert.Contains("You have beaten every stage and unlocked a new ship skin!", output);
        Assert.Contains("Survival - 11", output.Substring(output.LastIndexOf("--- Game ---")));
        Assert.True(File.Exists(Path.Combine(run.DataPath, "log.sav")));
        // The next game flies the unlocked skin.
        Assert.Contains("SoLSpaceship(Clone) [", run.Play("click Play", "wait 2", "objects"));
    }
}
