// Prefab builders for the bosses, their escorts, the special ships and the effects they leave.
// Ships face down the screen (rotation 180): a child's local +y is towards the player.
using UnityEngine;
using UnityEngine.StandIn;

/// <summary>
/// Registers builders for the ten bosses, their two kinds of escort, the special ships and a few
/// effects and rewards. Ship makes the common base: a sprite on the enemy layer, turned 180
/// degrees, with a box collider, a kinematic body and a Spaceship-derived component carrying life,
/// drop and speed. Boss, Falling and Escort add placement and roles on top of that base. Gun,
/// LaserGun, Part, Wing and Ring then hang guns and hittable pieces under a boss, and many builders
/// hand the created components to the boss script's fields or lists. Bosses start at y 20, while
/// the falling ships, SpeedShip and the Speeder start at y 12.
/// </summary>
static class BossPrefabs
{
    /// <summary>
    /// A shared path prefix; the two escort prefabs are also registered under it.
    /// </summary>
    const string Bosses = "Prefabs/Spaceships/Bosses/";

    public static void Register()
    {
        Engine.RegisterPrefab(Bosses + "Boss_00", () =>
        {
            // Boss<T> makes a Spaceship with life 80, a 4 × 2.5 box and drop 30, and puts Boss_00
            // on the same object, linked back through m_Spaceship.
            Transform t = Boss<Boss_00>(80, 4, 2.5f);
            Gun<SimpleGun>("GunLeft", t, -1.2f, 1, "SimpleBullet", 0.4f);
            Gun<SimpleGun>("GunRight", t, 1.2f, 1, "SimpleBullet", 0.4f);
            // GunCenter at local (0, 1.2) ends up 1.2 units below the boss's centre on screen,
            // which is world y 18.8 while the boss is still at its starting y of 20.
            Gun<SimpleGun>("GunCenter", t, 0, 1.2f, "BigBullet", 0.3f);
            return t.gameObject;
        });
        Engine.RegisterPrefab(Bosses + "Boss_01", () =>
        {
            Transform t = Boss<Boss_01>(300, 3, 3);
            LaserGun("LaserLeftCenter", t, -0.5f, 1.5f);
            LaserGun("LaserRightCenter", t, 0.5f, 1.5f);
            // Each Wing adds a detachable closed wing that holds a hidden open wing with its own
            // laser, so Boss_01 has four lasers in all.
            Wing(t, "Left", -2.5f);
            Wing(t, "Right", 2.5f);
            foreach (string side in new[] { "Left", "Right" })
            {
                // Each big double gun is a sprite offset ±1.2 from the centre. Its two invisible
                // guns sit ±0.3 either side of it, giving four BigBullet guns in all.
                Transform big = Build.Sprite("BigDoubleGun" + side, t, side == "Left" ? -1.2f : 1.2f, 1).transform;
                Gun<SimpleGun>("InvisibleGunL", big, -0.3f, 0, "BigBullet", 1);
                Gun<SimpleGun>("InvisibleGunR", big, 0.3f, 0, "BigBullet", 1);
            }
            return t.gameObject;
        });
        Engine.RegisterPrefab(Bosses + "Boss_02", () =>
        {
            Transform t = Boss<Boss_02>(400, 3, 3);
            Gun<SimpleGun>("GunLeft", t, -0.6f, 1.5f, "SimpleBullet", 1.5f);
            Gun<SimpleGun>("GunRight", t, 0.6f, 1.5f, "SimpleBullet", 1.5f);
            foreach (string side in new[] { "Left", "Right" })
            {
                float x = side == "Left" ? -1 : 1;
                // Part receives t twice: once as the boss whose Spaceship takes the hits, and once
                // as the parent. The wing sits at ±1.5 and the gun pair a further ±1 out, which is
                // ±2.5 from the centre in the boss's local frame.
                Transform wing = Part(side + "Wing", t, t, 1.5f * x, 0, 2, 1).transform;
                Transform guns = Build.Sprite("DoubleBigGun", wing, x, 0.5f).transform;
                // Both gatling guns are added disabled, with attack speed 8.
                Gun<GatlingGun>("InvisibleGun1", guns, -0.2f, 0, "SimpleBullet", 8).enabled = false;
                Gun<GatlingGun>("InvisibleGun2", guns, 0.2f, 0, "SimpleBullet", 8).enabled = false;
            }
            return t.gameObject;
        });
        Engine.RegisterPrefab(Bosses + "Boss_03", () =>
        {
            Transform t = Boss<Boss_03>(600, 3.5f, 2.5f);
            Boss_03 boss = t.GetComponent<Boss_03>();
            // The two anchors are empty points 2 units either side of the centre, handed to
            // Boss_03 as m_Anchor1 and m_Anchor2.
            boss.m_Anchor1 = Build.Object("Anchor1", t, -2, 0).transform;
            boss.m_Anchor2 = Build.Object("Anchor2", t, 2, 0).transform;
            Gun<SimpleGun>("Gun", t, 0, 1.3f, "BigBullet", 0.8f);
            // The side guns are turned by -20 and 20 degrees about z, mirroring each other.
            Gun<SimpleGun>("GunLeft", t, -1, 1, "SimpleBullet", 1.2f, -20);
            Gun<SimpleGun>("GunRight", t, 1, 1, "SimpleBullet", 1.2f, 20);
            return t.gameObject;
        });
        Engine.RegisterPrefab(Bosses + "Boss_04", () =>
        {
            Transform t = Boss<Boss_04>(800, 4, 3);
            Boss_04 boss = t.GetComponent<Boss_04>();
            // LaserGun and Gun return the created component, so the Boss_04 lists receive the guns
            // themselves.
            boss.m_LaserGuns.Add(LaserGun("LaserLeft", t, -1, 1.5f));
            boss.m_LaserGuns.Add(LaserGun("LaserRight", t, 1, 1.5f));
            // Four small guns spread across the front: i = 0..3 gives x values of -1.5, -0.5, 0.5
            // and 1.5, and angles of -30, -10, 10 and 30.
            for (int i = 0; i < 4; i++)
                boss.m_SmallGuns.Add(Gun<SimpleGun>("SmallGun" + (i + 1), t, -1.5f + i, 1.2f, "SimpleBullet", 1.5f, -30 + 20 * i));
            boss.m_BigGuns.Add(Gun<SimpleGun>("BigGunLeft", t, -1.8f, 0.8f, "BigBullet", 1));
            boss.m_BigGuns.Add(Gun<SimpleGun>("BigGunRight", t, 1.8f, 0.8f, "BigBullet", 1));
            return t.gameObject;
        });
        Engine.RegisterPrefab(Bosses + "Boss_05", () =>
        {
            Transform t = Boss<Boss_05>(1000, 4, 3);
            Gun<SimpleGun>("Gun", t, 0, 1.5f, "BigBullet", 1);
            Gun<ShootgunGun>("ShootgunLeft", t, -1.5f, 1, "SimpleBullet", 0.5f);
            Gun<ShootgunGun>("ShootgunRight", t, 1.5f, 1, "SimpleBullet", 0.5f);
            return t.gameObject;
        });
        Engine.RegisterPrefab(Bosses + "Boss_06", () =>
        {
            Transform t = Boss<Boss_06>(500, 3, 3);
            Boss_06 boss = t.GetComponent<Boss_06>();
            Gun<SimpleGun>("Gun", t, 0, 1.5f, "SimpleBullet", 1);
            // The magnetic field is a trigger circle of radius 4.5 centred on the boss, stored as
            // m_MagnetField.
            GameObject field = Build.Sprite("MagneticField", t);
            CircleCollider2D circle = field.AddComponent<CircleCollider2D>();
            circle.isTrigger = true;
            circle.radius = 4.5f;
            boss.m_MagnetField = field.AddComponent<MagneticField>();
            // The four MagnetGuns sit on a circle of radius 1.5 under a shared Rotation child
            // whose RotationScript Boss_06 holds. For i = 1, a = π/2, which gives position (-1.5,
            // 0) and angle 90, so each gun faces away from the centre.
            GameObject rotation = Build.Object("Rotation", t);
            boss.m_RotateScript = rotation.AddComponent<RotationScript>();
            for (int i = 0; i < 4; i++)
            {
                float a = i * 90 * Mathf.PI / 180;
                Gun<SimpleGun>("MagnetGun" + (i + 1), rotation.transform, -1.5f * Mathf.Sin(a), 1.5f * Mathf.Cos(a), "SimpleBulletMagnet", 12, i * 90);
            }
            return t.gameObject;
        });
        Engine.RegisterPrefab(Bosses + "Boss_07", () =>
        {
            Transform t = Boss<Boss_07>(2500, 4, 3.5f);
            Boss_07 boss = t.GetComponent<Boss_07>();
            Gun<SimpleGun>("GunLeft", t, -0.5f, 1.7f, "SimpleBullet", 1.5f);
            Gun<SimpleGun>("GunRight", t, 0.5f, 1.7f, "SimpleBullet", 1.5f);
            foreach (string side in new[] { "Left", "Right" })
            {
                float x = side == "Left" ? -1.2f : 1.2f;
                // Each side puts a PopGun and a Door sprite on the same spot (±1.2, 0.5), and both
                // go into Boss_07's lists.
                boss.m_PopGuns.Add(Gun<SimpleGun>("PopGun" + side, t, x, 0.5f, "BigBullet", 2));
                boss.m_Doors.Add(Build.Sprite("Door" + side, t, x, 0.5f).transform);
            }
            return t.gameObject;
        });
        Engine.RegisterPrefab(Bosses + "Boss_08", () =>
        {
            // It only sends its escorts in, to circle the centre, and dies with the last of them.
            GameObject go = Build.Object("Boss_08", null, 0, 20);
            // Boss_08 is built by hand instead of through Ship, so it has no sprite, collider or
            // body; it has only the enemy layer and a Spaceship with default values.
            go.layer = Build.Layer("EnemySpaceship");
            Boss_08 boss = go.AddComponent<Boss_08>();
            boss.m_Spaceship = go.AddComponent<Spaceship>();
            // The target is 17 units below the boss, which is world y 3 while the boss is at 20.
            boss.m_TargetSpaceships = Build.Object("Target", go.transform, 0, -17).transform;
            return go;
        });
        Engine.RegisterPrefab(Bosses + "Boss_09", () =>
        {
            Transform t = Boss<Boss_09>(1500, 4, 3);
            Boss_09 boss = t.GetComponent<Boss_09>();
            Gun<SimpleGun>("Gun", t, 0, 1.5f, "BigBullet", 1);
            // Rotate turns 0.25 per second with six guns 60 degrees apart. RotateContinue turns
            // -0.1 per second with four guns 90 degrees apart at attack speed 10.
            boss.m_Rotate = Ring("Rotate", t, 0.25f, 6, 6);
            boss.m_RotateContinue = Ring("RotateContinue", t, -0.1f, 4, 10);
            return t.gameObject;
        });
        // Boss_03's escort has life 8 and no gun. Boss_08's escort has life 15 and one gun firing
        // LightBulletToFusion.
        Engine.RegisterPrefab(Bosses + "Boss_03_SubSpaceship", () => Escort(8, null));
        Engine.RegisterPrefab(Bosses + "Boss_08_Sub", () => Escort(15, "LightBulletToFusion"));

        // Boss_08's escorts fire these: they fly to one point and fuse there into a big red light bullet.
        Engine.RegisterPrefab("Prefabs/Bullets/LightBulletToFusion", () =>
        {
            // The sprite object goes through ShipPrefabs.LightBullet with the LightBulletToFusion
            // type, and a TweenColor is added switched off.
            GameObject go = ShipPrefabs.LightBullet<LightBulletToFusion>(Build.Sprite("LightBulletToFusion"));
            go.AddComponent<TweenColor>().enabled = false;
            return go;
        });

        Engine.RegisterPrefab("Prefabs/Spaceships/GolderCaller", () =>
        {
            // GolderCaller has life 10, a 1.5 × 1.5 box and drop 10. Ship made its body kinematic;
            // this switches it back to dynamic so that physics moves it. It stays at the origin.
            GolderCaller ship = Ship<GolderCaller>(10, 1.5f, 1.5f, 10);
            ship.GetComponent<Rigidbody2D>().isKinematic = false;
            return ship.gameObject;
        });
        Engine.RegisterPrefab("Prefabs/Spaceships/SpeedShip", () =>
        {
            // SpeedShip has life 40, a 2 × 2 box and drop 60, and is placed at y 12. Its body
            // stays kinematic.
            SpeedShip ship = Ship<SpeedShip>(40, 2, 2, 60);
            ship.transform.position = new Vector3(0, 12, 0);
            return ship.gameObject;
        });
        // Falling takes life, drop and fall speed. NyanShip has life 10 and drop 5, and starts
        // moving down at 3 units per second.
        Engine.RegisterPrefab("Prefabs/Spaceships/NyanShip", () => Falling<NyanCat>(10, 5, 3).gameObject);
        Engine.RegisterPrefab("Prefabs/Spaceships/Bomber", () =>
        {
            Bomber ship = Falling<Bomber>(5, 5, 2);
            Build.Sprite("NuclearLogo", ship.transform);
            return ship.gameObject;
        });
        Engine.RegisterPrefab("Prefabs/Spaceships/AidShip", () => Falling<AidShip>(5, 5, 2).gameObject);
        Engine.RegisterPrefab("Prefabs/Spaceships/Energyser", () => Falling<Energyser>(5, 5, 2).gameObject);
        // The two Dropers are plain Spaceships that differ only in these numbers. For example,
        // Droper_02 has life 10 and drop 40, and falls at 1.5.
        Engine.RegisterPrefab("Prefabs/Spaceships/Droper_01", () => Falling<Spaceship>(5, 20, 2).gameObject);
        Engine.RegisterPrefab("Prefabs/Spaceships/Droper_02", () => Falling<Spaceship>(10, 40, 1.5f).gameObject);
        // The Speeder brings a column of speed boosts, close enough to chain them into a combo.
        Engine.RegisterPrefab("Prefabs/Spaceships/Speeder", () =>
        {
            GameObject speeder = Build.Object("Speeder", null, 0, 12);
            for (int i = 0; i < 3; i++)
            {
                Transform boost = BattlePrefabs.Boost<SpeedBoost>("SpeedBoost").transform;
                // Passing false keeps the boost's local values. The boosts are then stacked 2
                // apart at local y 0, 2 and 4, which is world y 12, 14 and 16 under the Speeder.
                boost.SetParent(speeder.transform, false);
                boost.localPosition = new Vector3(0, 2 * i, 0);
            }
            return speeder;
        });

        Engine.RegisterPrefab("Prefabs/ExplosionNuclear", () =>
        {
            GameObject go = Build.Object("ExplosionNuclear");
            go.AddComponent<ParticleSystem>();
            go.AddComponent<Explosion>();
            // The blast is live from the start: NuclearExplosion enables it after a frame's physics step and
            // disables it at that frame's end, so a blast that started disabled would never touch a ship.
            CircleCollider2D blast = go.AddComponent<CircleCollider2D>();
            blast.isTrigger = true;
            // Any ship whose collider overlaps this radius-5 trigger around the explosion's centre
            // is touched by the blast.
            blast.radius = 5;
            go.AddComponent<NuclearExplosion>();
            return go;
        });
        // The path the text table gives for "BomberKills".
        Engine.RegisterPrefab("Prefabs/GUI/BomberKills", () =>
        {
            GameObject go = Build.Object("BomberKills");
            // It is removed by Destoy after 2 and shows two sprites 0.6 apart.
            go.AddComponent<Destoy>().m_Time = 2;
            Build.Sprite("First", go.transform, -0.3f, 0);
            Build.Sprite("Second", go.transform, 0.3f, 0);
            return go;
        });
        Engine.RegisterPrefab("Prefabs/Reactors/Rainbow", () =>
        {
            GameObject go = Build.Sprite("Rainbow");
            go.AddComponent<RainbowAnim>();
            go.AddComponent<RainbowBoost>();
            return go;
        });
    }

    // An enemy ship: a sprite, a box collider of the given size and a body, on the enemy layer.
    static T Ship<T>(float life, float width, float height, int drop = 5, float speed = 3) where T : Spaceship
    {
        // The object is named after T. Ship<GolderCaller> makes a GolderCaller object, while
        // bosses and escorts use T = Spaceship, so their objects are all named Spaceship.
        GameObject go = Build.Sprite(typeof(T).Name);
        go.layer = Build.Layer("EnemySpaceship");
        go.transform.rotation = Quaternion.Euler(0, 0, 180);
        go.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        // A kinematic body is not moved by gravity or collisions. Falling gives it a velocity
        // instead, and GolderCaller switches it back to dynamic.
        go.AddComponent<Rigidbody2D>().isKinematic = true;
        T ship = go.AddComponent<T>();
        ship.m_MaxLife = life;
        ship.m_DropQuantity = drop;
        ship.m_Speed = speed;
        return ship;
    }

    static Transform Boss<T>(float life, float width, float height) where T : BaseBoss
    {
        // Every boss uses a base Spaceship with drop 30 and the default m_Speed of 3, placed at y
        // 20, with its BaseBoss subclass on the same object pointing back at it.
        Spaceship ship = Ship<Spaceship>(life, width, height, 30);
        ship.transform.position = new Vector3(0, 20, 0);
        ship.gameObject.AddComponent<T>().m_Spaceship = ship;
        return ship.transform;
    }

    // A special ship drops across the screen from just above it, as its body's gravity would take it.
    static T Falling<T>(float life, int drop, float speed) where T : Spaceship
    {
        // The box is fixed at 1.5 × 1.5 and m_Speed keeps Ship's default of 3. The speed argument
        // becomes only the downward velocity, so Droper_02 falls at 1.5 while its m_Speed is 3.
        T ship = Ship<T>(life, 1.5f, 1.5f, drop);
        ship.transform.position = new Vector3(0, 12, 0);
        ship.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -speed);
        return ship;
    }

    static GameObject Escort(float life, string bullet)
    {
        // Escorts have a 1 × 1 box, drop 3, m_Speed 8 and a ProtectShip component. They get a gun
        // 0.5 ahead, at attack speed 0.5, only when a bullet name is given.
        Spaceship ship = Ship<Spaceship>(life, 1, 1, 3, 8);
        ship.gameObject.AddComponent<ProtectShip>();
        if (bullet != null)
            Gun<SimpleGun>("Gun", ship.transform, 0, 0.5f, bullet, 0.5f);
        return ship.gameObject;
    }

    static T Gun<T>(string name, Transform parent, float x, float y, string bullet, float attackSpeed, float angle = 0) where T : Gun
    {
        GameObject go = Build.Object(name, parent, x, y);
        // The angle is a local rotation about z, so it is relative to the parent's facing and adds
        // to a ring's spin.
        go.transform.localRotation = Quaternion.Euler(0, 0, angle);
        T gun = go.AddComponent<T>();
        gun.m_PrefabBullet = bullet;
        gun.m_AttackSpeed = attackSpeed;
        return gun;
    }

    // A boss laser: its damage is per fixed step while the beam touches; the boss parents the charge effect to its anchor.
    static Gun LaserGun(string name, Transform parent, float x, float y)
    {
        // It fires the Laser prefab at attack speed 10 with m_Damage 0.3, and uses its own
        // transform as the only anchor.
        LaserGun gun = Gun<LaserGun>(name, parent, x, y, "Laser", 10);
        gun.m_Damage = 0.3f;
        gun.m_AnchorsBullet = new[] { gun.transform };
        return gun;
    }

    // A hittable piece of a boss: hits go to the boss's Spaceship.
    static SpaceshipPart Part(string name, Transform boss, Transform parent, float x, float y, float width, float height)
    {
        // Part makes a sprite with a box collider on the enemy layer and no body of its own. It
        // reads m_Spaceship from boss, which must already have its Spaceship, so Part has to come
        // after Boss<T>.
        GameObject go = Build.Sprite(name, parent, x, y);
        go.layer = Build.Layer("EnemySpaceship");
        go.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        SpaceshipPart part = go.AddComponent<SpaceshipPart>();
        part.m_Spaceship = boss.GetComponent<Spaceship>();
        return part;
    }

    // Boss_01's closed wing: detached, it lets its open wing (child 0) and that wing's laser out.
    static void Wing(Transform boss, string side, float x)
    {
        // The closed wing is a 2 × 2 part at x ±2.5, and DetachPart shares its Spaceship.
        SpaceshipPart closed = Part(side + "WingClose", boss, boss, x, 0, 2, 2);
        DetachPart detach = closed.gameObject.AddComponent<DetachPart>();
        detach.m_Spaceship = closed.m_Spaceship;
        // The open wing is 2.5 × 1.5, and it is set inactive after its creation, together with the
        // laser added under it.
        SpaceshipPart open = Part(side + "WingOpen", boss, closed.transform, 0, 0, 2.5f, 1.5f);
        open.gameObject.SetActive(false);
        LaserGun("Laser" + side, open.transform, 0, 1);
    }

    // A spinning ring of guns that the boss switches on and off together.
    static Transform Ring(string name, Transform boss, float turnsPerSec, int count, float attackSpeed)
    {
        GameObject ring = Build.Object(name, boss);
        ring.AddComponent<RotationScript>().m_RotationPerSec = turnsPerSec;
        for (int i = 0; i < count; i++)
        {
            // Guns are spaced 360/count degrees apart on a unit circle. Count 4 gives angles 0,
            // 90, 180 and 270 and positions (0,1), (-1,0), (0,-1) and (1,0), each turned to face
            // outwards. All of them start disabled.
            float a = i * 360f / count;
            float r = a * Mathf.PI / 180;
            Gun<SimpleGun>("Gun" + (i + 1), ring.transform, -Mathf.Sin(r), Mathf.Cos(r), "SimpleBullet", attackSpeed, a).enabled = false;
        }
        return ring.transform;
    }
}
