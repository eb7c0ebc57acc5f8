/*
 * Any ship: life, energy, speeds and bonuses, movement toward Force, hits and death. Live ships are
 * kept in s_Spaceships for aiming; an enemy killed on screen drops crystals and counts the kill.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Spaceship : BaseScript
{
    /// <summary>
    /// Each ship adds itself in AwakeSpaceship and is removed in Destroy; ClosestSpaceship searches
    /// this list.
    /// </summary>
    public static List<Spaceship> s_Spaceships = new List<Spaceship>();

    public string m_NameSpaceship;
    public string m_PrefabPath;
    public Price m_Price;
    public UpgradeTree[] m_UpgradeTrees;

    /// <summary>
    /// Picks the ship's layer and its guns' side in Init, and whether its death is rewarded in
    /// Destroy.
    /// </summary>
    public bool m_IsAllySpaceShip = false;
    public float m_MaxLife = 10;
    protected float m_Life;
    public float m_MaxEnergy = 100;
    protected float m_Energy;
    public float m_RegenEnergyBySec = 1;
    public float m_Speed = 10;
    public float m_CurrentSpeedUp = 10;
    public int m_DropQuantity = 5;
    /// <summary>
    /// When above zero, Init copies it to every gun's m_DelayAttack; zero leaves each gun's own
    /// delay.
    /// </summary>
    public float m_TimeBeforeShoot = 0;
    public Wave m_WaveOwner;
    public bool m_IsShaking = false;
    protected bool m_IsHitHappening = false;

    /// <summary>
    /// Multipliers where 1 means no bonus.
    /// </summary>
    public float SpeedBonusPercent = 1;
    public float MoveBonusPercent = 1;
    public float RegenEnergyBonusPercent = 1;
    /// <summary>
    /// These three private bonuses change only through their properties, which pass the difference
    /// on to life or to the guns.
    /// </summary>
    private float m_LifeBonusPercent = 1;
    private float m_SpeedAttackBonusPercent = 1;
    private float m_DamageBonusPercent = 1;

    private float m_BoostTime = 0;
    private Vector3 m_ShakeOffset = Vector3.zero;

    public float Life
    {
        get { return m_Life; }
        set { m_Life = value; }
    }

    // A life bonus raises the life the ship has as well as its maximum.
    public float LifeBonusPercent
    {
        get { return m_LifeBonusPercent; }
        set
        {
            // Example: m_MaxLife 10, life 6, bonus raised from 1 to 1.5: life becomes 6 + 0.5 × 10
            // = 11, and the cap used by AddLife becomes 15.
            m_Life += (value - m_LifeBonusPercent) * m_MaxLife;
            m_LifeBonusPercent = value;
        }
    }

    public float Energy
    {
        get { return m_Energy; }
    }

    // The move wanted at the next fixed step; it is used up by that step.
    public Vector2 Force { get; set; }

    public float SpeedAttackBonusPercent
    {
        get { return m_SpeedAttackBonusPercent; }
        set
        {
            foreach (Gun gun in GetComponentsInChildren<Gun>())
            {
                // Only the change is added to each current gun, so setting 1.2 and then 1.5 adds
                // 0.2 and then 0.3.
                gun.SpeedAttackBonusPercent += value - m_SpeedAttackBonusPercent;
            }
            m_SpeedAttackBonusPercent = value;
        }
    }

    public float DamageBonusPercent
    {
        get { return m_DamageBonusPercent; }
        set
        {
            foreach (Gun gun in GetComponentsInChildren<Gun>())
            {
                gun.DamageBonusPercent += value - m_DamageBonusPercent;
            }
            m_DamageBonusPercent = value;
        }
    }

    /// <summary>
    /// isAlly is the caller's side, so ships on the same side are skipped, as are destroyed ships
    /// and ships with no life left. Squared distances give the same order as real distances.
    /// Returns null when no ship qualifies.
    /// </summary>
    public static Spaceship ClosestSpaceship(Vector3 position, bool isAlly)
    {
        Spaceship closest = null;
        float minDist = float.MaxValue;
        foreach (Spaceship spaceship in s_Spaceships)
        {
            if (!spaceship || spaceship.m_IsAllySpaceShip == isAlly || spaceship.m_Life <= 0)
            {
                continue;
            }

            float dist = (spaceship.transform.position - position).sqrMagnitude;
            if (dist < minDist)
            {
                minDist = dist;
                closest = spaceship;
            }
        }
        return closest;
    }

    private void Awake()
    {
        AwakeSpaceship();
    }

    protected virtual void AwakeSpaceship()
    {
        // Full life without any bonus; Init sets it again with the bonus applied.
        m_Life = m_MaxLife;
        // A ship is listed only once, even if AwakeSpaceship runs again.
        if (!s_Spaceships.Contains(this))
        {
            s_Spaceships.Add(this);
        }
    }

    protected override void Init()
    {
        base.Init();

        m_Life = m_MaxLife * LifeBonusPercent;
        // The layer name decides which side's collisions the ship takes part in.
        gameObject.layer = LayerMask.NameToLayer(m_IsAllySpaceShip ? "AllySpaceship" : "EnemySpaceship");

        foreach (Gun gun in GetComponentsInChildren<Gun>())
        {
            gun.m_IsAllyGun = m_IsAllySpaceShip;
            if (m_TimeBeforeShoot > 0)
            {
                gun.m_DelayAttack = m_TimeBeforeShoot;
            }
        }
    }

    protected override void Destroy()
    {
        base.Destroy();

        // Removed whatever the cause, so a ship that is gone can no longer be chosen as a target.
        s_Spaceships.Remove(this);

        // Only an enemy that ran out of life is rewarded, and only while a Player exists and the
        // game is not shutting down; allies and enemies removed with life left give nothing.
        if (m_IsShuttingDown || m_IsAllySpaceShip || m_Life > 0 || !Player.Instance)
        {
            return;
        }

        // Enemies killed off screen give neither crystals nor a kill count.
        if (!IsVisible())
        {
            return;
        }

        Crystal.GetCrystalFrom(this);
        Player.Instance.m_EnemyKilled++;

        // The wave counts its kills and remembers where the last one died.
        if (m_WaveOwner != null)
        {
            m_WaveOwner.m_EnnemisKilled++;
            m_WaveOwner.m_PositionLastEnnemiKilled = transform.position;
        }
    }

    private void FixedUpdate()
    {
        FixUpdate();
    }

    public virtual void FixUpdate()
    {
        // Regeneration is capped at m_MaxEnergy; a regeneration of 1 per second with a bonus of 2
        // adds 0.04 per 0.02 s step.
        m_Energy = Mathf.Min(m_MaxEnergy, m_Energy + m_RegenEnergyBySec * RegenEnergyBonusPercent * Time.fixedDeltaTime);

        Vector2 move = Force;
        // Force is only a wish, capped to speed × bonus × step: with speed 10 and a step of 0.02,
        // at most 0.2 units, so a Force of (3,4) becomes (0.12,0.16).
        float maxMove = m_Speed * MoveBonusPercent * Time.fixedDeltaTime;
        if (move.magnitude > maxMove)
        {
            move = move.normalized * maxMove;
        }
        // Cleared after use, so a behaviour has to set Force again every step or the ship stops.
        Force = Vector2.zero;

        // Shaking is a small random offset that the next step takes back.
        m_BoostTime -= Time.fixedDeltaTime;
        Vector3 shake = Vector3.zero;
        if (m_IsShaking || m_BoostTime > 0)
        {
            shake = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0) * 0.05f;
        }

        // Subtracting the last offset takes the previous shake back, so shaking never makes the
        // ship drift.
        Vector3 delta = (Vector3)move + shake - m_ShakeOffset;
        m_ShakeOffset = shake;
        if (delta.sqrMagnitude > 0)
        {
            transform.position += delta;
        }
    }

    public virtual void Shoot(Bullet bullet)
    {
        // The damage is the bullet's damage times its multiplier.
        Shoot(bullet.m_Damage * bullet.m_MultDamage);
    }

    public virtual void Shoot(float damage)
    {
        // A dead ship ignores further hits, so the death handling below runs only once.
        if (m_Life <= 0)
        {
            return;
        }

        m_Life -= damage;
        // A new flash starts only when none is running.
        if (!m_IsHitHappening)
        {
            StartCoroutine(HittedColor());
        }

        if (m_Life <= 0)
        {
            // A breakable ship is handed to BreakNow instead of being destroyed here.
            BreakableSprite breakable = GetComponent<BreakableSprite>();
            if (breakable)
            {
                breakable.BreakNow();
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// Turns the sprite red for 0.1 s and then white; m_IsHitHappening keeps flashes from
    /// overlapping.
    /// </summary>
    protected IEnumerator HittedColor()
    {
        m_IsHitHappening = true;
        SpriteRenderer sprite = GetComponent<SpriteRenderer>();
        if (sprite)
        {
            sprite.color = Color.red;
        }

        yield return new WaitForSeconds(0.1f);

        if (sprite)
        {
            sprite.color = Color.white;
        }
        m_IsHitHappening = false;
    }

    public virtual void Ultimate()
    {
        // The ultimate spends all energy and adds one to the Player's ultimate count.
        m_Energy = 0;
        Player.Instance.m_Ultimate++;
    }

    public void AddLife(float life)
    {
        // Capped at the maximum life with the life bonus applied.
        m_Life = Mathf.Min(m_Life + life, m_MaxLife * LifeBonusPercent);
    }

    public void AddEnergy(float energy)
    {
        // Capped at m_MaxEnergy, with no bonus applied.
        m_Energy = Mathf.Min(m_Energy + energy, m_MaxEnergy);
    }

    // A speed boost shakes the ship for half a second.
    public void AddBoost()
    {
        // Sets the time instead of adding to it, so a boost during another one restarts the half
        // second.
        m_BoostTime = 0.5f;
    }

    // An offset from the ship's position to a random point of its collider's bounds.
    public Vector3 GetRandomPointOnSpaceship()
    {
        // Without a collider the offset is zero, which is the ship's own position.
        if (!collider2D)
        {
            return Vector3.zero;
        }

        Bounds bounds = collider2D.bounds;
        return new Vector3(Random.Range(bounds.min.x, bounds.max.x) - transform.position.x, Random.Range(bounds.min.y, bounds.max.y) - transform.position.y, 0);
    }
}
