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
    public void Dispose() { InProcess.Clear(); }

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
        Engine.RegisterPrefab("Tests/Counted", () => { var go = new GameObject(); go.AddComponent<Counted>(); return go; });
        GameObject obj = Pool.Load("Tests/Counted");
        Assert.False(Pool.Init(obj));
        Engine.Frame();
        Counted counted = obj.GetComponent<Counted>();
        Assert.Equal(1, counted.m_Inits);
        Pool.DestroyToPool(obj);
        Pool.DestroyToPool(obj);
        Assert.Equal(1, counted.m_Destroys);
        Assert.False(obj.activeSelf);

        Assert.Same(obj, Pool.Load("Tests/Counted"));
        Assert.True(Pool.Init(obj));
        Engine.Frame();
        Assert.Equal(2, counted.m_Inits);
        Assert.NotSame(obj, Pool.Load("Tests/Counted"));
        Pool.DestroyToPool(obj);
        UnityEngine.Object.DestroyImmediate(obj);
        Assert.Equal(2, counted.m_Destroys);
    }

    [Fact]
    public void ShotsTakeLifeAndAKillOnScreenDropsCrystalsAndCounts()
    {
        Engine.RegisterPrefab("Prefabs/Crystals/GoldCrystal", () => { var go = new GameObject(); go.AddComponent<Rigidbody2D>(); go.AddComponent<Crystal>(); return go; });
        new GameObject("Main Camera").AddComponent<Camera>();
        new GameObject("InputManager").AddComponent<InputManager>();
        GameObject player = new GameObject("Player");
        player.AddComponent<Spaceship>();
        player.AddComponent<Player>();
        Spaceship enemy = new GameObject("Enemy").AddComponent<Spaceship>();
        enemy.m_DropQuantity = 1000;
        Engine.Frame();

        enemy.Shoot(4);
        Engine.Frame();
        Assert.True(enemy);
        Assert.Equal(6, enemy.Life);
        enemy.Shoot(6);
        Engine.Frame();
        Assert.False(enemy);
        Assert.Equal(1, Player.Instance.m_EnemyKilled);
        Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<Crystal>());
    }

    [Fact]
    public void ConvexPartitionOfAConcavePolygonCoversItOnce()
    {
        // A U with a point on its bottom edge, in both windings; the notch is 1 < x < 2, y > 1.
        var u = new List<Vector2> { new Vector2(0, 0), new Vector2(1.5f, 0), new Vector2(3, 0), new Vector2(3, 3), new Vector2(2, 3),
            new Vector2(2, 1), new Vector2(1, 1), new Vector2(1, 3), new Vector2(0, 3) };
        foreach (List<Vector2> outline in new[] { u, Enumerable.Reverse(u).ToList() })
        {
            List<Vertices> parts = CDTDecomposer.ConvexPartition(new Vertices(outline));
            Assert.Equal(7f, parts.Sum(p => p.GetArea()), 3);
            for (float x = 0.05f; x < 3; x += 0.1f)
                for (float y = 0.0731f; y < 3; y += 0.1f)
                    Assert.Equal(x > 1 && x < 2 && y > 1 ? 0 : 1, parts.Count(p => ConvexContains(p, new Vector2(x, y))));
        }
    }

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
        speed.StartUpgrade();
        UpgradeTree.UpdateUpgradingTrees();
        Assert.Equal(15, CrystalPocket.Gold);
        Assert.True(speed.IsUpgrading);
        Assert.Equal(1, speed.CurrentUpgrade());
        speed.RestartUpgrade(DateTime.Now.AddSeconds(-31)); // as if started 31 s ago: level 1 takes 30 s
        UpgradeTree.UpdateUpgradingTrees();
        Assert.False(speed.IsUpgrading);
        Assert.Equal(2, speed.CurrentUpgrade());
        Assert.Equal(2.5f, gun.m_AttackSpeed);
        speed.StartUpgrade(); // level 2 costs 20
        Assert.False(speed.IsUpgrading);
        CrystalPocket.Gold = 20;
        speed.StartUpgrade();
        Assert.Equal(0, CrystalPocket.Gold);

        inventory.Guns.Add(gun.gameObject);
        Saver.SaveInventory();
        inventory.Guns.Clear();
        UnityEngine.Object.DestroyImmediate(gun.gameObject);
        Engine.Frame(); // the inventory starts and loads the save
        SimpleGun loaded = inventory.Guns.Single().GetComponent<SimpleGun>();
        UpgradeTree.UpdateUpgradingTrees();
        Assert.Equal(2, loaded.m_UpgradeTrees[0].CurrentUpgrade());
        Assert.Equal(2.5f, loaded.m_AttackSpeed);
        Assert.True(loaded.m_UpgradeTrees[0].IsUpgrading);
        Assert.Equal(speed.TimeStartUpgrade, loaded.m_UpgradeTrees[0].TimeStartUpgrade);
        Assert.False(loaded.m_UpgradeTrees[1].IsUpgrading);

        // Restored after its time has run out (level 2 takes 60 s), the upgrade is done at the load, with no hangar to end it.
        Saver.GunData data = Saver.GunData.GetGunData(loaded);
        var starts = (List<DateTime>)typeof(Saver.GunData).GetField("m_TimeStartUpgrading", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(data);
        starts[0] = DateTime.Now.AddSeconds(-61);
        Gun restored = Saver.GunData.GetGunFromData(data);
        Assert.False(restored.m_UpgradeTrees[0].IsUpgrading);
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
        records.Reset();
        records.m_BestDistance = 999;
        Assert.False(gui.CheckNewItem());
        records.m_BestDistance = 1000;
        Assert.True(gui.CheckNewItem());
        Assert.False(gui.CheckNewItem());

        Saver.RecordsData.LoadRecords(new Saver.RecordsData());
        Saver.LoadRecords();
        Assert.True(Saver.RecordsData.Instance.m_IsUltimateActive);
        Assert.False(Saver.RecordsData.Instance.m_IsBomberActive);
    }
}
