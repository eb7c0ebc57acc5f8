// Prefab builders for the battle: wave enemies, crystals, boosts, effects, combo labels, leaderboard rows, background.
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

/// <summary>
/// Registers builder functions under resource paths for the battle's ordinary objects: thirteen
/// wave enemies from one table of stats, the gold crystal, two pickup boosts, three explosion paths
/// that share one builder, two combo labels, two leaderboard rows and the background sprites. Each
/// builder assembles a new GameObject from Build's helpers, adds components and sets their fields.
/// Enemy, Boost, PanelFriend and Background are the shared shapes. Boost is internal because
/// BossPrefabs also uses it for the Speeder's column of speed boosts.
/// </summary>
static class BattlePrefabs
{
    public static void Register()
    {
        // Wave enemies: path, life, speed, crystals, shots a second, size.
        Enemy("Level_01/00", 1, 4, 2, 0.4f, 1f);
        Enemy("Level_01/01", 1, 4, 3, 0.5f, 1f);
        Enemy("Level_01/02", 2, 4, 3, 0.5f, 1.2f);
        // The Level_0x/04 rows are the heavy ones. With size 2, the hull points and the gun
        // position are twice the unit shape, which puts the gun at local y -1.6.
        Enemy("Level_01/04", 10, 3, 10, 0.8f, 2f);
        Enemy("Level_02/01", 3, 5, 4, 0.6f, 1.2f);
        Enemy("Level_02/02", 4, 4, 4, 0.6f, 1.3f);
        Enemy("Level_02/04", 20, 3, 15, 1f, 2.2f);
        Enemy("Level_03/05", 15, 3, 12, 1f, 2f);
        Enemy("Level_03/06", 20, 3, 15, 1f, 2.2f);
        Enemy("Level_03/07", 20, 3, 15, 1f, 2.2f);
        Enemy("Level_03/08", 8, 5, 6, 0.8f, 1.5f);
        Enemy("Level_03/09", 10, 5, 8, 0.8f, 1.5f);
        Enemy("Level_04/01", 30, 4, 20, 1.2f, 2.5f);

        // The crystal gets a dynamic body (the Rigidbody2D default) and a solid, non-trigger
        // circle of radius 0.3, so it collides rather than only reporting overlaps.
        Engine.RegisterPrefab("Prefabs/Crystals/GoldCrystal", () =>
        {
            GameObject go = Build.Sprite("GoldCrystal");
            go.AddComponent<Rigidbody2D>();
            go.AddComponent<CircleCollider2D>().radius = 0.3f;
            go.AddComponent<Crystal>();
            return go;
        });
        Engine.RegisterPrefab("Prefabs/Boosts/Aid", () => Boost<Aid>("Aid"));
        Engine.RegisterPrefab("Prefabs/Boosts/EnergyBoost", () => Boost<EnergyBoost>("EnergyBoost"));

        // All three paths get the same builder: a particle system whose Destoy has m_IsPoolDestroy
        // set and m_Time 2. Combo below uses the same settings with a time of 1.
        foreach (string path in new[] { "Prefabs/BigExplosion", "Prefabs/Explosion2", "Prefabs/NyanCatExplosion" })
            Engine.RegisterPrefab(path, () =>
            {
                GameObject go = Build.Object("Explosion");
                go.AddComponent<ParticleSystem>();
                Destoy destroy = go.AddComponent<Destoy>();
                destroy.m_IsPoolDestroy = true;
                destroy.m_Time = 2;
                return go;
            });
        Engine.RegisterPrefab("Prefabs/GUI/Combo", () =>
        {
            GameObject go = Build.Object("Combo");
            Build.Sprite("Number", go.transform);
            Destoy destroy = go.AddComponent<Destoy>();
            destroy.m_IsPoolDestroy = true;
            destroy.m_Time = 1;
            return go;
        });
        // Unlike Combo, ChainCombo leaves m_IsPoolDestroy at its default and uses a time of 1.5.
        Engine.RegisterPrefab("Prefabs/GUI/ChainCombo", () =>
        {
            GameObject go = Build.Sprite("ChainCombo");
            go.AddComponent<Destoy>().m_Time = 1.5f;
            return go;
        });
        Engine.RegisterPrefab("Prefabs/GUI/Components/PanelFriend", () => PanelFriend("PanelFriend"));
        Engine.RegisterPrefab("Prefabs/GUI/Components/PanelFriendSoL", () => PanelFriend("PanelFriendSoL"));

        // One loop covers four families of different sizes. i runs 1..16 for Nebula_01..16, and
        // the guards stop Planet at 09, Cloud at 04 and WhiteNebula at 3. For example, i = 3
        // registers Nebula_03, Planet_03, Cloud_03 and WhiteNebula03. WhiteNebula is joined by
        // plain concatenation rather than D2, which gives the same two digits only while i stays
        // below 10.
        for (int i = 1; i <= 16; i++)
        {
            Background("Nebula_" + i.ToString("D2"));
            if (i <= 9) Background("Planet_" + i.ToString("D2"));
            if (i <= 4) Background("Cloud_" + i.ToString("D2"));
            if (i <= 3) Background("WhiteNebula0" + i);
        }
        Background("RayLight");
    }

    // A wave ship: it follows its spline (SteeringBehaviors), shoots down, breaks into pieces when killed.
    static void Enemy(string path, float life, float speed, int drop, float attackSpeed, float size)
    {
        // The one path string is used three times: under Prefabs/Spaceships/ for the prefab, under
        // Sprites/Spaceships/ for the sprite, and as m_NameSpaceship.
        Engine.RegisterPrefab("Prefabs/Spaceships/" + path, () =>
        {
            GameObject go = Build.Sprite("Enemy");
            go.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Spaceships/" + path);
            // A five-point hull scaled by size. For size 1.2 the nose is at (0, -0.96) and the top
            // corners are at (±0.6, 0.72).
            go.AddComponent<PolygonCollider2D>().points = new[]
            {
                new Vector2(0, -0.8f) * size, new Vector2(0.7f, -0.2f) * size, new Vector2(0.5f, 0.6f) * size,
                new Vector2(-0.5f, 0.6f) * size, new Vector2(-0.7f, -0.2f) * size,
            };
            Spaceship ship = go.AddComponent<Spaceship>();
            ship.m_NameSpaceship = path;
            ship.m_MaxLife = life;
            ship.m_Speed = speed;
            ship.m_DropQuantity = drop;
            go.AddComponent<SteeringBehaviors>();
            go.AddComponent<BreakableSprite>();
            // The gun sits at the hull's lower tip (the same -0.8 × size) and is turned 180
            // degrees so that its local up points down the screen.
            GameObject gun = Build.Object("Gun", go.transform, 0, -0.8f * size);
            gun.transform.localRotation = Quaternion.Euler(0, 0, 180);
            gun.AddComponent<SimpleGun>().m_AttackSpeed = attackSpeed;
            return go;
        });
    }

    /// <summary>
    /// A pickup has a dynamic body and a trigger circle of radius 0.5, so it reports overlaps
    /// instead of pushing ships. T is the boost's behaviour on the same object.
    /// </summary>
    internal static GameObject Boost<T>(string name) where T : BaseBoost
    {
        GameObject go = Build.Sprite(name);
        go.AddComponent<Rigidbody2D>();
        CircleCollider2D circle = go.AddComponent<CircleCollider2D>();
        circle.radius = 0.5f;
        circle.isTrigger = true;
        go.AddComponent<T>();
        return go;
    }

    /// <summary>
    /// Both leaderboard rows share this layout and differ only in the root object's name. The four
    /// fields are wired to the row's own children.
    /// </summary>
    static GameObject PanelFriend(string name)
    {
        GameObject go = Build.UI(name);
        PanelFriend panel = go.AddComponent<PanelFriend>();
        panel.m_Rank = Build.Text("Rank", go.transform);
        panel.m_ProfileImage = Build.UI("ProfileImage", go.transform).AddComponent<Image>();
        panel.m_MyName = Build.Text("Name", go.transform);
        panel.m_Score = Build.Text("Score", go.transform);
        return go;
    }

    static void Background(string name)
    {
        Engine.RegisterPrefab("Prefabs/Background/" + name, () => Build.Sprite(name));
    }
}
