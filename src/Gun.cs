/*
 * Base weapon that, each frame, may turn toward the ship returned by Spaceship.ClosestSpaceship
 * for its side, then fires pooled bullets from every anchor at m_AttackSpeed times the speed bonus
 * shots per second. Awake runs AwakeGun only for ally guns, and subclasses fill m_UpgradeTrees and
 * m_Price there. Init then runs the nanotechnologies, defaults the anchors and finds the owning
 * spaceship. Shoot returns the bullets it spawned so overrides can post-process them. The two
 * bonus properties push each change through virtual hooks.
 */
using UnityEngine;
using System.Collections.Generic;

public class Gun : BaseScript
{
    public string m_NameGun;
    public string m_NameGunShort;
    public string m_PrefabPath = string.Empty;
    public List<Nanotechnology> m_Nanotechnology = new List<Nanotechnology>();

    public Price m_Price = new Price(1);

    public UpgradeTree[] m_UpgradeTrees;
    public bool m_IsAllyGun = false;

    /// <summary>
    /// While this is true and m_DelayAttack is nonzero, the first shot waits m_DelayAttack seconds.
    /// Shoot clears it, and RestartShoot arms it again.
    /// </summary>
    public bool m_IsDelay = true;
    public float m_AttackSpeed = 2;
    public float m_DelayAttack = 0;
    /// <summary>
    /// Seconds accumulated toward the next shot. Shoot subtracts one interval per shot, so leftover
    /// time carries over to the next frame.
    /// </summary>
    protected float m_Time = 0;

    public bool m_IsAutoAim;

    public string m_PrefabBullet = "SimpleBullet";
    public Transform[] m_AnchorsBullet;

    public bool m_IsAllowToShoot = true;
    public bool m_IsShootingLight = true;
    /// <summary>
    /// A positive value gives bullets a flat damage. Zero or a negative value, such as the default
    /// -1, makes bullets use m_MulDamage as a multiplier instead.
    /// </summary>
    public float m_Damage = -1;
    public float m_MulDamage = 1;

    public Spaceship m_OwnSpaceship;
    protected float m_SpeedAttackBonusPercent = 1.0f;
    protected float m_DamageBonusPercent = 1.0f;

    public float DamageBonusPercent
    {
        get
        {
            return m_DamageBonusPercent;
        }

        set
        {
            m_DamageBonusPercent = value;
            UpdateDamageBonus();
        }
    }

    public float SpeedAttackBonusPercent
    {
        get
        {
            return m_SpeedAttackBonusPercent;
        }

        set
        {
            m_SpeedAttackBonusPercent = value;
            UpdateSpeedAttackBonus();
        }
    }

    protected virtual void UpdateSpeedAttackBonus()
    {
        RestartShoot(); // To be sure that the new speed bonus apply
    }

    protected virtual void UpdateDamageBonus()
    {
    }

    private void Awake()
    {
        if (string.IsNullOrEmpty(m_NameGunShort))
        {
            m_NameGunShort = m_NameGun;
        }

        // Non-ally guns do not run AwakeGun here, so their upgrade trees and price keep their
        // serialized values.
        if (m_IsAllyGun)
        {
            AwakeGun();
        }
    }

    public virtual void AwakeGun()
    {
    }

    protected override void Init()
    {
        base.Init();

        foreach (var nanotech in m_Nanotechnology)
        {
            nanotech.ActionNanotechnology();
        }

        // Without configured anchors the gun fires from its own transform, giving one bullet per
        // shot.
        if (m_AnchorsBullet == null || m_AnchorsBullet.Length == 0)
        {
            m_AnchorsBullet = new Transform[] { transform };
        }

        // A parent is required. A gun mounted on an Anchor belongs to the spaceship on the
        // anchor's parent; otherwise it belongs to the spaceship on its direct parent.
        // m_OwnSpaceship stays null when neither has one.
        if (transform.parent.GetComponent<Anchor>())
        {
            if (transform.parent.parent != null)
            {
                m_OwnSpaceship = transform.parent.parent.GetComponent<Spaceship>();
            }
        }
        else
        {
            m_OwnSpaceship = transform.parent.GetComponent<Spaceship>();
        }
    }

    /// <summary>
    /// Adds the base price, the price of each upgrade already bought, and one table price per
    /// installed nanotechnology (taken by position), then halves the sum. For example, 50 plus one
    /// 20-gold upgrade is 70, which sells for 35.
    /// </summary>
    public Price GetSellPrice()
    {
        Price price = new Price(m_Price.Gold);

        for (int i = 0; i < m_UpgradeTrees.Length; ++i)
        {
            for (int j = 0; j < m_UpgradeTrees[i].UpgradesInfos.Length; ++j)
            {
                if (m_UpgradeTrees[i].UpgradesInfos[j].IsUpgraded())
                {
                    price.Gold += m_UpgradeTrees[i].UpgradesInfos[j].GetPrice().Gold;
                }
            }
        }

        for (int i = 0; i < m_Nanotechnology.Count; ++i)
        {
            price.Gold += Nanotechnology.m_Prices[i].Gold;
        }

        price.Gold /= 2;
        return price;
    }

    private void Update()
    {
        // Points the gun's up axis at the nearest ship, or resets the rotation when no ship is
        // found.
        if (m_IsAutoAim)
        {
            Spaceship spaceship = Spaceship.ClosestSpaceship(transform.position, m_IsAllyGun);

            if (spaceship != null)
            {
                transform.rotation = Quaternion.FromToRotation(Vector3.up, spaceship.transform.position - transform.position);
            }
            else
            {
                transform.rotation = Quaternion.identity;
            }
        }

        Shoot();
    }

    /// <summary>
    /// Primes m_Time to a full interval so that, once the initial delay has passed, re-enabling
    /// shooting fires on the first frame.
    /// </summary>
    public virtual void StopShoot()
    {
        m_IsAllowToShoot = false;
        m_Time = 1.0f / (m_AttackSpeed * m_SpeedAttackBonusPercent);
    }

    /// <summary>
    /// This does not set m_IsAllowToShoot; it only zeroes the timer and arms the initial delay
    /// again.
    /// </summary>
    public void RestartShoot()
    {
        m_Time = 0;
        m_IsDelay = true;
    }

    protected virtual List<GameObject> Shoot()
    {
        if (!m_IsAllowToShoot)
        {
            return null;
        }

        m_Time += Time.deltaTime;
        // When the delay ends, m_Time becomes one interval so the first shot fires in that same
        // frame. For example, with a 1 s delay and speed 2, shots come at 1 s and then every 0.5
        // s.
        if (m_IsDelay && m_DelayAttack != 0)
        {
            if (m_Time < m_DelayAttack)
            {
                return null;
            }

            m_IsDelay = false;
            m_Time = 1.0f / (m_AttackSpeed * m_SpeedAttackBonusPercent);
        }

        if (m_Time < 1.0f / (m_AttackSpeed * m_SpeedAttackBonusPercent))
        {
            return null;
        }

        // Subtracting the interval instead of zeroing the timer keeps the average rate exact
        // despite uneven frame times.
        m_Time -= 1.0f / (m_AttackSpeed * m_SpeedAttackBonusPercent);

        List<GameObject> bullets = new List<GameObject>();

        // One bullet is spawned per anchor, in anchor order, and LaserGun relies on that order to
        // pair bullets with anchors.
        foreach (Transform anchor in m_AnchorsBullet)
        {
            GameObject bullet = Pool.Load("Prefabs/Bullets/" + m_PrefabBullet);
            bullet.transform.position = anchor.position;
            bullet.transform.rotation = anchor.rotation;

            Bullet bulletScript = bullet.GetComponent<Bullet>();
            bulletScript.m_IsAllyBullet = m_IsAllyGun;

            bullets.Add(bullet);

            // For example, with m_Damage -1, m_MulDamage 1 and a 1.5 damage bonus, the multiplier
            // is 1.5. With m_Damage 10, the bullet gets a flat 15 and a multiplier of 1.
            if (m_Damage > 0)
            {
                bulletScript.m_Damage = m_Damage * m_DamageBonusPercent;
                bulletScript.m_MultDamage = 1;
            }
            else
            {
                bulletScript.m_MultDamage = m_MulDamage * m_DamageBonusPercent;
            }

            Pool.Init(bullet);

            if (m_IsShootingLight)
            {
                Light(anchor);
            }
        }

        return bullets;
    }

    /// <summary>
    /// Returns null when Player.IsOptimized. Otherwise it spawns a flash parented to the anchor so
    /// the flash follows the gun, flagged to fade and return to the pool on its own.
    /// </summary>
    public GameObject Light(Transform anchor)
    {
        if (Player.IsOptimized)
        {
            return null;
        }

        GameObject gunShootLight = Pool.Load("Prefabs/Impacts/GunShootLight");
        gunShootLight.transform.position = anchor.transform.position;
        gunShootLight.transform.parent = anchor.transform;
        gunShootLight.transform.up = anchor.up;

        gunShootLight.GetComponent<GunShootLight>().m_IsAllyLight = m_IsAllyGun;
        gunShootLight.GetComponent<GunShootLight>().m_IsDestroy = true;

        Pool.Init(gunShootLight);
        return gunShootLight;
    }
}
