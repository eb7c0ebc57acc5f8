// Prefab builders for the player's ships, the guns with their bullets and impacts, and the hangar's small prefabs.
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;

static class ShipPrefabs
{
    // Where the five gun slots sit on a ship, in its own space.
    static readonly Vector2[] s_Anchors = { new Vector2(-0.7f, 0.2f), new Vector2(0.7f, 0.2f), new Vector2(0, 0.8f), new Vector2(-1.2f, -0.4f), new Vector2(1.2f, -0.4f) };

    /// <summary>
    /// Register only records a builder for each Resources path, and a builder runs when its path is
    /// loaded, so it may load a prefab registered later here, as the Player ship loads its guns.
    /// </summary>
    public static void Register()
    {
        // The three ship paths share one builder and give the same template.
        foreach (string name in new[] { "Spaceship", "SoLSpaceship", "GoldSpaceship" })
            Engine.RegisterPrefab("Prefabs/Player/" + name, Ship);
        // The ship that takes over for survival comes armed: it carries no saved guns.
        Engine.RegisterPrefab("Prefabs/Player/Player", () =>
        {
            GameObject ship = Ship();
            string[] guns = { "GatlingGun", "GatlingGun", "DoubleGun", "MissileGun", "MissileGun" };
            for (int i = 0; i < guns.Length; i++)
            {
                // GetChild(i) relies on Ship adding its five anchors before the magnet and the
                // reactor, so children 0 to 4 are the slots and gun i goes to slot i.
                Transform anchor = ship.transform.GetChild(i);
                // Slots 3 to 5 start inactive on a new ship, so every slot is switched on here and
                // marked as taken.
                anchor.gameObject.SetActive(true);
                anchor.GetComponent<Anchor>().m_IsAvailable = false;
                Transform gun = ((GameObject)Object.Instantiate(Resources.Load<GameObject>("Prefabs/Guns/" + guns[i]))).transform;
                // Passing false keeps the gun's local values, so it sits relative to its anchor
                // rather than where it was instantiated.
                gun.SetParent(anchor, false);
            }
            return ship;
        });

        // The numbers are attack speed and damage as set on the gun; only DoubleGun gets muzzles,
        // at 0.15 to either side of its centre and 0.2 ahead.
        Gun<SimpleGun>("SimpleGun", "SimpleBullet", 2, -1);
        Gun<DoubleGun>("DoubleGun", "SimpleBullet", 2, -1, new Vector2(-0.15f, 0.2f), new Vector2(0.15f, 0.2f));
        Gun<ShootgunGun>("ShootgunGun", "SimpleBullet", 1, -1);
        Gun<GatlingGun>("GatlingGun", "SimpleBullet", 8, 1);
        Gun<MissileGun>("MissileGun", "Missile", 0.5f, 4);
        Gun<LaserGun>("LaserGun", "Laser", 1, 1);

        // BigBullet is a Bullet at speed 400 scaled by two; the magnet bullet is slower, at 300.
        Bullet<Bullet>("SimpleBullet", 500);
        Bullet<Bullet>("BigBullet", 400, 2);
        Bullet<MagnetBullet>("SimpleBulletMagnet", 300);
        Engine.RegisterPrefab("Prefabs/Bullets/Missile", () =>
        {
            // The missile is a bullet at speed 250 with a particle child.
            GameObject missile = Bullet<Missile>(250);
            Build.Object("Particles", missile.transform).AddComponent<ParticleSystem>();
            return missile;
        });
        foreach (string name in new[] { "LightBullet", "RedLightBullet" })
            Engine.RegisterPrefab("Prefabs/Bullets/" + name, () => LightBullet<LightBullet>(Build.Object(name)));
        Engine.RegisterPrefab("Prefabs/Bullets/Laser", () =>
        {
            // The beam finds its target by a ray; a collider would end it on the first touch.
            GameObject laser = Build.Sprite("Laser");
            laser.GetComponent<SpriteRenderer>().sharedMaterial.mainTexture = new Texture2D();
            laser.AddComponent<Rigidbody2D>();
            laser.AddComponent<Laser>();
            return laser;
        });

        Engine.RegisterPrefab("Prefabs/Impacts/ImpactLight", () => Build.Sprite("ImpactLight").AddComponent<ImpactLight>().gameObject);
        Engine.RegisterPrefab("Prefabs/Impacts/GunShootLight", () =>
        {
            GameObject light = Build.Object("GunShootLight");
            Build.Sprite("Light", light.transform);
            light.AddComponent<GunShootLight>();
            return light;
        });
        Engine.RegisterPrefab("Prefabs/Impacts/LaserImpact", () => Build.Object("LaserImpact").AddComponent<ParticleSystem>().gameObject);

        Engine.RegisterPrefab("Prefabs/Warehouse/GunName", Label<GunName>);
        Engine.RegisterPrefab("Prefabs/Warehouse/DamageCounter", Label<DamageCounter>);
        Engine.RegisterPrefab("Prefabs/Warehouse/GunLevelInfo", () =>
        {
            GameObject info = Label<GunLevel>();
            foreach (string logo in new[] { "green", "blue", "Clock2", "molecule" })
                Build.Sprite(logo, info.transform);
            return info;
        });

        // The tutorial arrows point at what they teach, in the hangar's world (ShopScene's layout).
        TutoArrow("Warehouse", 2.5f, 3.9f);
        TutoArrow("ShipUpgrade", -3f, 0);
        TutoArrow("GunShop", -1f, 5.2f);
        TutoArrow("Inventory", -1f, 2.6f);
        TutoArrow("GunUpgrade", -0.5f, 0.5f);
    }

    static GameObject Ship()
    {
        GameObject ship = Build.Sprite("Spaceship");
        // The ship goes on the AllySpaceship layer, which Scenes.Register sets to ignore
        // AllyBullet, so the player's own shots pass through.
        ship.layer = Build.Layer("AllySpaceship");
        ship.AddComponent<BoxCollider2D>().size = new Vector2(1, 1);
        // The kinematic body is moved by script, not by forces.
        ship.AddComponent<Rigidbody2D>().isKinematic = true;
        PlayerFirstSpaceship spaceship = ship.AddComponent<PlayerFirstSpaceship>();
        spaceship.m_IsAllySpaceShip = true;
        spaceship.m_MaxLife = 100;
        spaceship.m_CurrentSpeedUp = 25;
        ship.AddComponent<Player>();
        for (int i = 0; i < s_Anchors.Length; i++)
        {
            // The two-digit format names the slots Anchor 01 to Anchor 05, placed at the s_Anchors
            // offsets.
            GameObject anchor = Build.Object("Anchor " + (i + 1).ToString("00"), ship.transform, s_Anchors[i].x, s_Anchors[i].y);
            anchor.layer = Build.Layer("Anchor");
            anchor.AddComponent<Anchor>();
            // Each slot is a trigger of radius 0.3 on the Anchor layer.
            Trigger(anchor.AddComponent<CircleCollider2D>()).radius = 0.3f;
            Build.Sprite("circle-02", anchor.transform).SetActive(false);
            // Two slots are open at first (PlayerFirstSpaceship.MaxAnchor); the MaxAnchor upgrade opens the others.
            anchor.SetActive(i < 2);
        }
        // The crystal magnet is off until its upgrade sizes and shows it.
        GameObject magnet = Build.Object("Magnet", ship.transform);
        // The magnet shares the ship's layer, and its zero radius reaches nothing until it is
        // resized.
        magnet.layer = ship.layer;
        Trigger(magnet.AddComponent<CircleCollider2D>()).radius = 0;
        magnet.AddComponent<CrystalMagnet>();
        magnet.SetActive(false);
        Build.Sprite("SimpleReactor", ship.transform, 0, -0.6f);
        return ship;
    }

    static void Gun<T>(string name, string bullet, float attackSpeed, float damage, params Vector2[] muzzles) where T : Gun
    {
        Engine.RegisterPrefab("Prefabs/Guns/" + name, () =>
        {
            GameObject go = Build.Sprite(name);
            go.layer = Build.Layer("Gun");
            Trigger(go.AddComponent<BoxCollider2D>()).size = new Vector2(0.6f, 0.6f);
            // MissileGun shows its loaded missile on a child and hides it while the missile flies.
            if (typeof(T) == typeof(MissileGun)) Build.Sprite("SimpleGun", go.transform, 0, 0.2f);
            T gun = go.AddComponent<T>();
            gun.m_IsAllyGun = true;
            gun.m_NameGun = name;
            gun.m_PrefabBullet = bullet;
            gun.m_AttackSpeed = attackSpeed;
            gun.m_Damage = damage;
            // With no muzzles, m_AnchorsBullet keeps whatever the component starts with; otherwise
            // each offset becomes a Muzzle child.
            if (muzzles.Length > 0)
                gun.m_AnchorsBullet = muzzles.Select(m => Build.Object("Muzzle", go.transform, m.x, m.y).transform).ToArray();
            return go;
        });
    }

    static void Bullet<T>(string name, float speed, float scale = 1) where T : Bullet
    {
        Engine.RegisterPrefab("Prefabs/Bullets/" + name, () =>
        {
            GameObject go = Bullet<T>(speed);
            // The scale is uniform: BigBullet's 2 gives (2, 2, 2).
            go.transform.localScale = Vector3.one * scale;
            return go;
        });
    }

    static GameObject Bullet<T>(float speed) where T : Bullet
    {
        // The object is named after the component type, so SimpleBullet and BigBullet are both
        // called Bullet and the magnet one MagnetBullet.
        GameObject go = Build.Sprite(typeof(T).Name);
        go.AddComponent<Rigidbody2D>();
        Trigger(go.AddComponent<CircleCollider2D>()).radius = 0.1f;
        go.AddComponent<T>().m_Speed = speed;
        return go;
    }

    // A light bullet: particles, a small trigger and a trail.
    internal static GameObject LightBullet<T>(GameObject go) where T : Bullet
    {
        go.AddComponent<ParticleSystem>();
        go.AddComponent<Rigidbody2D>();
        Trigger(go.AddComponent<CircleCollider2D>()).radius = 0.3f;
        // Every light bullet moves at 300 with a 0.3 trigger, three times the radius of an
        // ordinary bullet.
        go.AddComponent<T>().m_Speed = 300;
        TrailArc trail = go.AddComponent<TrailArc>();
        trail.material = new Material();
        // The trail starts with a new material and an empty color array.
        trail.colors = new Color[0];
        return go;
    }

    static GameObject Label<T>() where T : Component
    {
        // The label object is named after its component type and carries a TextMesh for the text.
        GameObject go = Build.Object(typeof(T).Name);
        go.AddComponent<TextMesh>();
        go.AddComponent<T>();
        return go;
    }

    static void TutoArrow(string name, float x, float y)
    {
        // Each arrow is a sprite at (x, y) with no parent, built anew on each load.
        Engine.RegisterPrefab("Prefabs/GUI/TutoArrow" + name, () => Build.Sprite("TutoArrow" + name, null, x, y));
    }

    static T Trigger<T>(T collider) where T : Collider2D
    {
        // Trigger returns its argument, so a size or radius can be chained onto it.
        collider.isTrigger = true;
        return collider;
    }
}
