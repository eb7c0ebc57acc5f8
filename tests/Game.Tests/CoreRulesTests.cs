/*
 * Checks single game rules inside this test process: gold spending, the object pool, damage and
 * drops, pooled bullets and lasers, homing, zoom, boosts, polygon partition and cutting, texture
 * polygons, colours, upgrades with save and load, quests and record unlocks. Each test builds its
 * scene from new GameObjects and registers every prefab it loads with Engine.RegisterPrefab. Time
 * moves only when Engine.Frame is called, so components run their per-frame steps only then. The
 * collection keeps these tests from running in parallel over the shared statics, and Dispose
 * clears the scene and pool after each test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PolygonTools;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// Rules the jobs rest on, run against the game's classes in this process.
[Collection("InProcess")]
public class CoreRulesTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test and disposes it afterwards, so the next test starts
    /// with no objects left in the scene and an empty pool.
    /// </summary>
    public void Dispose() { InProcess.Clear(); }

    /// <summary>
    /// Counts how often the BaseScript Init and Destroy hooks run, so the pool test can check that
    /// the pool calls each one the right number of times.
    /// </summary>
    class Counted : BaseScript
    {
        public int m_Inits, m_Destroys;
        protected override void Init() { m_Inits++; }
        protected override void Destroy() { m_Destroys++; }
    }

    [Fact]
    public void PriceTakesGoldOnlyWhenAffordableAndRewardAddsIt()
    {
        CrystalPocket.Gold = 30;
        // With 30 gold, a price of 31 is refused and leaves the gold untouched, while a price of
        // exactly 30 is taken, so an equal amount counts as affordable; the reward then adds 20 to
        // 0.
        new Price(31).Buy();
        Assert.Equal(30, CrystalPocket.Gold);
        new Price(30).Buy();
        Assert.Equal(0, CrystalPocket.Gold);
        new Price(20).GetReward();
        Assert.Equal(20, CrystalPocket.Gold);
    }

    [Fact]
    public void PoolHandsBackItsObjectWithInitAgainAndRunsDestroyOnce()
    {
        // The factory builds a new object with a Counted component each time the path is loaded
        // outside the pool, which lets the later NotSame check see a fresh object.
        Engine.RegisterPrefab("Tests/Counted", () => { var go = new GameObject(); go.AddComponent<Counted>(); return go; });
        GameObject obj = Pool.Load("Tests/Counted");
        // Pool.Init returns false for an object that was just built and true for one handed back
        // from the pool, as checked further down.
        Assert.False(Pool.Init(obj));
        // The Init count is read only after a frame has run.
        Engine.Frame();
        Counted counted = obj.GetComponent<Counted>();
        Assert.Equal(1, counted.m_Inits);
        Pool.DestroyToPool(obj);
        // A second DestroyToPool on an object already in the pool does not run Destroy again, so
        // the count stays at 1.
        Pool.DestroyToPool(obj);
        Assert.Equal(1, counted.m_Destroys);
        Assert.False(obj.activeSelf);

        // The next Load hands back the pooled object itself, which takes it out of the pool, so
        // the Load after that must build a new object.
        Assert.Same(obj, Pool.Load("Tests/Counted"));
        Assert.True(Pool.Init(obj));
        Engine.Frame();
        Assert.Equal(2, counted.m_Inits);
        Assert.NotSame(obj, Pool.Load("Tests/Counted"));
        Pool.DestroyToPool(obj);
        // DestroyImmediate on the object that was returned to the pool does not add a Destroy
        // call, so the count stays at the two pool returns.
        UnityEngine.Object.DestroyImmediate(obj);
        Assert.Equal(2, counted.m_Destroys);
    }

    [Fact]
    public void ShotsTakeLifeAndAKillOnScreenDropsCrystalsAndCounts()
    {
        Engine.RegisterPrefab("Prefabs/Crystals/GoldCrystal", () => { var go = new GameObject(); go.AddComponent<Rigidbody2D>(); go.AddComponent<Crystal>(); return go; });
        new GameObject("Main Camera").AddComponent<Camera>();
        new GameObject("InputManager").AddComponent<InputManager>();
        NewPlayer();
        Spaceship enemy = new GameObject("Enemy").AddComponent<Spaceship>();
        // A drop quantity of 1000 is set so that the kill is checked to leave crystals of the
        // registered gold prefab.
        enemy.m_DropQuantity = 1000;
        Engine.Frame();

        enemy.Shoot(4);
        Engine.Frame();
        Assert.True(enemy);
        // A shot of 4 leaves 6 life, so the enemy starts with 10; the following shot of 6 takes it
        // to zero.
        Assert.Equal(6, enemy.Life);
        enemy.Shoot(6);
        Engine.Frame();
        // A destroyed Unity object compares as false, so this shows the kill removed the ship by
        // the next frame.
        Assert.False(enemy);
        Assert.Equal(1, Player.Instance.m_EnemyKilled);
        Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<Crystal>());
    }

    /// <summary>
    /// Builds the shared battle setup of a 100 x 100 area collider, a sound manager and a main
    /// camera, and returns the Area component.
    /// </summary>
    static Area BattleArea()
    {
        GameObject area = new GameObject("Area");
        area.AddComponent<BoxCollider2D>().size = new Vector2(100, 100);
        new GameObject("SoundManager").AddComponent<SoundManager>();
        new GameObject("Main Camera").AddComponent<Camera>();
        return area.AddComponent<Area>();
    }

    [Fact]
    public void PooledLightBulletsAndLasersComeBackAsNew()
    {
        BattleArea();
        Engine.RegisterPrefab("Tests/LightBullet", () =>
        {
            var go = new GameObject();
            go.AddComponent<ParticleSystem>().startSize = 2;
            go.AddComponent<Rigidbody2D>();
            // The prefab sets a start size of 2, so the reused bullet can be checked to come back
            // with the prefab's values rather than values left from its explosion.
            go.AddComponent<LightBullet>().m_NbSubDivision = 4;
            go.AddComponent<TrailArc>().material = new Material();
            return go;
        });
        GameObject light = Pool.Load("Tests/LightBullet");
        Pool.Init(light);
        Engine.Frame();
        // ManualEplosion sets the bullet exploding; the 70 frames that follow let it finish and go
        // back to the pool, where it is inactive and is the next object Load hands out.
        light.GetComponent<LightBullet>().ManualEplosion();
        for (int i = 0; i < 70; i++) Engine.Frame();
        Assert.False(light.activeSelf);
        Assert.Same(light, Pool.Load("Tests/LightBullet"));
        Pool.Init(light);
        // After Init the particle system is back at size 2 with an emission rate of 10.
        Assert.Equal(2f, light.GetComponent<ParticleSystem>().startSize);
        Assert.Equal(10f, light.GetComponent<ParticleSystem>().emissionRate);

        // A laser gun that stops hands its lasers back once: a laser another gun takes from the pool stays with it.
        Engine.RegisterPrefab("Prefabs/Bullets/Tests", () => { var go = new GameObject(); go.AddComponent<Rigidbody2D>(); go.AddComponent<Bullet>().m_IsLightEplosion = false; return go; });
        // This static is reset at the end of the test because later tests in the process read the
        // same value.
        Player.IsOptimized = true;
        LaserGun[] guns = new LaserGun[2];
        for (int i = 0; i < 2; i++)
        {
            guns[i] = new GameObject("LaserGun").AddComponent<LaserGun>();
            guns[i].transform.parent = new GameObject("Ship").transform;
            guns[i].m_PrefabBullet = "Tests";
            // Only the first gun may shoot, so after the 31 frames it alone holds one laser.
            guns[i].m_IsAllowToShoot = i == 0;
        }
        for (int i = 0; i < 31; i++) Engine.Frame();
        GameObject laser = guns[0].m_Lasers.Single();
        guns[0].StopShoot();
        // The second gun is stopped as well, even though it has no lasers to return.
        guns[1].StopShoot();
        // Once allowed to shoot, the second gun takes from the pool the laser the first gun
        // returned.
        guns[1].m_IsAllowToShoot = true;
        Engine.Frame();
        Assert.Same(laser, guns[1].m_Lasers.Single());
        // Stopping the first gun again must not take back the laser the second gun now owns, so
        // the laser stays active.
        guns[0].StopShoot();
        Assert.True(laser.activeSelf);
        Player.IsOptimized = false;
    }

    [Fact]
    public void HomingZoomAndSpeedBoostGoByTheirRules()
    {
        BattleArea();
        new GameObject("InputManager").AddComponent<InputManager>();

        // A homing bullet at 10 degrees turns the short way, across 0, to a ship at -5.7 degrees.
        Spaceship enemy = new GameObject("Enemy").AddComponent<Spaceship>();
        enemy.transform.position = new Vector3(1, 10, 0);
        GameObject magnet = new GameObject("MagnetBullet");
        magnet.transform.rotation = Quaternion.Euler(0, 0, 10);
        magnet.AddComponent<Rigidbody2D>();
        magnet.AddComponent<MagnetBullet>().m_IsAllyBullet = true;
        for (int i = 0; i < 60; i++) Engine.Frame();
        // FromToRotation from up to the direction of the enemy gives the heading that points at
        // it; after 60 frames the bullet must be within 1 degree of that heading.
        Assert.True(Quaternion.Angle(magnet.transform.rotation, Quaternion.FromToRotation(Vector3.up, enemy.transform.position - magnet.transform.position)) < 1);

        // The camera eases from zoom 2 to 1 in about its zoom time.
        SmoothZoom zoom = Camera.main.gameObject.AddComponent<SmoothZoom>();
        zoom.m_CurrentZoom = 2;
        for (int i = 0; i < 120; i++) Engine.Frame();
        // The bound of 1.2 leaves room for easing that has not fully reached 1 within 120 frames.
        Assert.True(zoom.m_CurrentZoom < 1.2f);

        // A speed boost with no combo pays its score once (x1).
        Engine.RegisterPrefab("Prefabs/GUI/Combo", () => { var go = new GameObject("Combo"); new GameObject("Number").AddComponent<SpriteRenderer>().transform.parent = go.transform; return go; });
        // The player ship needs a collider of its own, or the boost's trigger has nothing to
        // touch.
        NewPlayer().gameObject.AddComponent<CircleCollider2D>();
        GameObject boost = new GameObject("SpeedBoost");
        boost.AddComponent<Rigidbody2D>();
        boost.AddComponent<CircleCollider2D>().isTrigger = true;
        boost.AddComponent<SpeedBoost>().m_Score = 100;
        // Within three frames the boost's trigger meets the player, the boost is destroyed and its
        // score of 100 is added once.
        for (int i = 0; i < 3; i++) Engine.Frame();
        Assert.False(boost);
        Assert.Equal(100, Player.Instance.m_Score);
    }

    [Fact]
    public void ConvexPartitionOfAConcavePolygonCoversItOnce()
    {
        // A U with a point on its bottom edge, in both windings; the notch is 1 < x < 2, y > 1.
        var u = new List<Vector2> { new Vector2(0, 0), new Vector2(1.5f, 0), new Vector2(3, 0), new Vector2(3, 3), new Vector2(2, 3),
            new Vector2(2, 1), new Vector2(1, 1), new Vector2(1, 3), new Vector2(0, 3) };
        // Runs the same outline in both windings: the list itself and a reversed copy of it.
        foreach (List<Vector2> outline in new[] { u, Enumerable.Reverse(u).ToList() })
        {
            List<Vertices> parts = CDTDecomposer.ConvexPartition(new Vertices(outline));
            // The U is the 3 x 3 square minus the 1 x 2 notch, so the parts must add up to 9 - 2 =
            // 7, checked to three decimals.
            Assert.Equal(7f, parts.Sum(p => p.GetArea()), 3);
            // Samples a grid in steps of 0.1. The offsets keep the samples away from the edges at
            // x = 1 and 2 and at y = 0, 1 and 3. Every sample outside the notch must lie in
            // exactly one part and every sample in the notch in none, so the parts neither overlap
            // nor leave gaps.
            for (float x = 0.05f; x < 3; x += 0.1f)
                for (float y = 0.0731f; y < 3; y += 0.1f)
                    Assert.Equal(x > 1 && x < 2 && y > 1 ? 0 : 1, parts.Count(p => ConvexContains(p, new Vector2(x, y))));
        }
    }

    /// <summary>
    /// Uses a 2D cross product to count the edges that have p strictly on their left. Inside a
    /// convex polygon p is on the same side of every edge, so the count is 0 in one winding or
    /// Count in the other. For the unit square wound (0,0), (1,0), (1,1), (0,1) and p = (0.5, 0.5),
    /// each edge gives +0.5, so the count is 4 and the point is inside. A point on an edge gives 0
    /// for that edge and is reported outside.
    /// </summary>
    static bool ConvexContains(Vertices part, Vector2 p)
    {
        int left = 0;
        for (int i = 0; i < part.Count; i++)
        {
            Vector2 a = part[i], b = part[(i + 1) % part.Count];
            if ((b.x - a.x) * (p.y - a.y) - (b.y - a.y) * (p.x - a.x) > 0) left++;
        }
        return left == 0 || left == part.Count;
    }

    [Fact]
    public void CutSplitsEachBodyOnItsSegmentWhateverElseIsInTheScene()
    {
        // A static box, a box with a spring to the world and a small box inside it, a box under a parent of scale 2, a hinge to the world aside.
        new GameObject("Static").AddComponent<BoxCollider2D>().transform.position = new Vector3(-6, 0, 0);
        // The spring has no connected body, which joins it to the world; the cut copy's spring
        // must still have none.
        Box("Outer", 0, 4, null).AddComponent<SpringJoint2D>().anchor = Vector2.one;
        // The inner box sits inside the outer box at the same spot; its cut pieces together must
        // keep its area of 1.
        Box("Inner", 0, 1, null);
        Transform parent = new GameObject("Parent").transform;
        Box("Child", 0, 1, parent);
        // The child was placed at the origin while its parent was still there, so scaling and
        // moving the parent puts it at x = 6 with a lossy scale of 2. Its 1 x 1 box then covers 2
        // x 2, and the line at y = 0.2 crosses it.
        parent.localScale = new Vector3(2, 2, 1);
        parent.position = new Vector3(6, 0, 0);
        // At x = -20 the hinged box lies outside the cut segment, which runs from x = -8 to 8, so
        // it must stay whole.
        Box("Hinged", -20, 1, null).AddComponent<HingeJoint2D>();

        CuttingTools.Cut(new Vector2(-8, 0.2f), new Vector2(8, 0.2f), 0, 1);

        // The cut pieces take the body's name with _CuttedFirstGO and _CuttedSecondGO added.
        Assert.Null(GameObject.Find("Outer_CuttedSecondGO").GetComponent<SpringJoint2D>().connectedBody);
        Assert.Equal(1f, UnityEngine.Object.FindObjectsOfType<PolygonCollider2D>().Where(c => c.name.StartsWith("Inner_Cutted")).Sum(c => new Vertices(c.points).GetArea()), 3);
        Assert.Equal(2f, GameObject.Find("Child_CuttedFirstGO").transform.lossyScale.x, 3);
    }

    /// <summary>
    /// The parent is set before the position, so x is a world position on the line y = 0 whatever
    /// the parent is.
    /// </summary>
    static GameObject Box(string name, float x, float size, Transform parent)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.position = new Vector3(x, 0, 0);
        go.AddComponent<BoxCollider2D>().size = new Vector2(size, size);
        go.AddComponent<Rigidbody2D>();
        return go;
    }

    [Fact]
    public void TexturePolygonMovesAndTurnsItsPointsAndRebuildsWhenForced()
    {
        var points = new List<Vector2> { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1) };
        var polygon = new TexturePolygon(null, points);
        // With offset (2, 3) and 90 degrees, the corner (1, 1) turned a quarter counter-clockwise
        // becomes (-1, 1), and adding (2, 3) gives (1, 4).
        polygon.GetTriangleList(new Vector2(2, 3), 90, out Vector2[] vertices, out Vector2[] uvs, out int[] indices);
        Assert.True(vertices[2] == new Vector2(1, 4));
        // Editing the caller's list and passing true rebuilds the points: (2, 2) turned becomes
        // (-2, 2), and adding (2, 3) gives (0, 5).
        points[2] = new Vector2(2, 2);
        polygon.GetTriangleList(new Vector2(2, 3), 90, out vertices, out uvs, out indices, true);
        Assert.True(vertices[2] == new Vector2(0, 5));
    }

    [Fact]
    public void AColourDrawnFromBlackIsAGrey()
    {
        Color colour = ColorHarminisation.GetRandomColorFromColor(Color.black);
        Assert.False(float.IsNaN(colour.r));
        Assert.Equal(colour.r, colour.g);
        Assert.Equal(colour.r, colour.b);
    }

    [Fact]
    public void UpgradeTakesItsPriceEndsAfterItsTimeAndSurvivesSaveAndLoad()
    {
        Engine.RegisterPrefab("Tests/SimpleGun", () => { var go = new GameObject(); go.AddComponent<SimpleGun>().m_IsAllyGun = true; return go; });
        new GameObject("Main Camera").AddComponent<Camera>();
        new GameObject("InputManager").AddComponent<InputManager>();
        Inventory inventory = new GameObject("Inventory").AddComponent<Inventory>();
        SimpleGun gun = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Tests/SimpleGun")).GetComponent<SimpleGun>();
        gun.m_PrefabPath = "Tests/SimpleGun";
        UpgradeTree speed = gun.m_UpgradeTrees[0];

        CrystalPocket.Gold = 25;
        speed.StartUpgrade();
        // The second start charges nothing while an upgrade is already running: level 1 costs 10,
        // so 25 becomes 15.
        speed.StartUpgrade();
        UpgradeTree.UpdateUpgradingTrees();
        Assert.Equal(15, CrystalPocket.Gold);
        Assert.True(speed.IsUpgrading);
        // The level stays at 1 until the upgrade's time has passed.
        Assert.Equal(1, speed.CurrentUpgrade());
        speed.RestartUpgrade(DateTime.Now.AddSeconds(-31)); // as if started 31 s ago: level 1 takes 30 s
        UpgradeTree.UpdateUpgradingTrees();
        Assert.False(speed.IsUpgrading);
        // Ending the timed-out upgrade raises the level to 2 and the attack speed to 2.5.
        Assert.Equal(2, speed.CurrentUpgrade());
        Assert.Equal(2.5f, gun.m_AttackSpeed);
        speed.StartUpgrade(); // level 2 costs 20
        // With 15 gold left, the level-2 price of 20 is refused and no upgrade starts.
        Assert.False(speed.IsUpgrading);
        CrystalPocket.Gold = 20;
        speed.StartUpgrade();
        // With exactly 20 gold the upgrade starts and takes all of it.
        Assert.Equal(0, CrystalPocket.Gold);

        inventory.Guns.Add(gun.gameObject);
        Saver.SaveInventory();
        inventory.Guns.Clear();
        // The original gun is cleared from the inventory and destroyed, so after the frame the
        // only gun is the one loaded from the save.
        UnityEngine.Object.DestroyImmediate(gun.gameObject);
        Engine.Frame(); // the inventory starts and loads the save
        SimpleGun loaded = inventory.Guns.Single().GetComponent<SimpleGun>();
        UpgradeTree.UpdateUpgradingTrees();
        Assert.Equal(2, loaded.m_UpgradeTrees[0].CurrentUpgrade());
        Assert.Equal(2.5f, loaded.m_AttackSpeed);
        Assert.True(loaded.m_UpgradeTrees[0].IsUpgrading);
        // The running upgrade is restored with the same start time, and the second tree, never
        // started, stays idle.
        Assert.Equal(speed.TimeStartUpgrade, loaded.m_UpgradeTrees[0].TimeStartUpgrade);
        Assert.False(loaded.m_UpgradeTrees[1].IsUpgrading);

        // Restored after its time has run out (level 2 takes 60 s), the upgrade is done at the load, with no hangar to end it.
        Saver.GunData data = Saver.GunData.GetGunData(loaded);
        // The start times live in a private field of GunData, so reflection reaches the list to
        // move the first one back 61 seconds.
        var starts = (List<DateTime>)typeof(Saver.GunData).GetField("m_TimeStartUpgrading", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(data);
        starts[0] = DateTime.Now.AddSeconds(-61);
        Gun restored = Saver.GunData.GetGunFromData(data);
        Assert.False(restored.m_UpgradeTrees[0].IsUpgrading);
        // Rebuilding the gun completes the upgrade at once: level 3 with an attack speed of 3.
        Assert.Equal(3, restored.m_UpgradeTrees[0].CurrentUpgrade());
        Assert.Equal(3f, restored.m_AttackSpeed);
    }

    [Fact]
    public void ATotalBoostQuestKeepsItsCountWhenSurvivalReplacesTheShip()
    {
        var quest = new TotalBoostQuest(5, 30, BaseBoost.BoostType.Speed);
        Player first = NewPlayer();
        first.m_SpeedBoost = 4;
        quest.Update();
        Player survival = NewPlayer(); // survival's new ship counts its speed boosts from zero
        quest.Update();
        survival.m_SpeedBoost = 1;
        quest.Update();
        // The first ship gains 4 and the new ship then gains 1 from zero; a total of 4 + 1 = 5
        // shows that the drop from 4 to 0 did not reset or reduce the count.
        Assert.Equal(5, quest.m_TotalBoostGained);
    }

    static Player NewPlayer()
    {
        GameObject ship = new GameObject("Player");
        ship.AddComponent<Spaceship>();
        return ship.AddComponent<Player>();
    }

    [Fact]
    public void PassingAStageDistanceUnlocksTheNextItemOnce()
    {
        new GameObject("BattleField").AddComponent<BattleField>();
        NewItemGUI gui = new GameObject("Main Camera").AddComponent<NewItemGUI>();
        Saver.RecordsData records = Saver.RecordsData.Instance;
        // Reset clears the records singleton so that unlocks from earlier tests do not count here.
        records.Reset();
        records.m_BestDistance = 999;
        Assert.False(gui.CheckNewItem());
        records.m_BestDistance = 1000;
        Assert.True(gui.CheckNewItem());
        // A best distance of 999 unlocks nothing and 1000 unlocks one item; asking again reports
        // nothing new.
        Assert.False(gui.CheckNewItem());

        Saver.RecordsData.LoadRecords(new Saver.RecordsData());
        // The singleton is replaced with an empty record and the saved file is read back, which
        // shows the unlock was saved: the ultimate is active and the bomber is not.
        Saver.LoadRecords();
        Assert.True(Saver.RecordsData.Instance.m_IsUltimateActive);
        Assert.False(Saver.RecordsData.Instance.m_IsBomberActive);
    }
}
