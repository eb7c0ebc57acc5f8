/*
 * Gun that fires one persistent laser per anchor, then blocks further shots until StopShoot pools
 * the lasers and their lights. Laser damage is m_Damage times both bonuses, so the attack-speed
 * bonus scales damage rather than fire rate. Changing either bonus rewrites the damage of lasers
 * already out.
 */
using UnityEngine;
using System.Collections.Generic;

public class LaserGun : Gun
{
    public List<GameObject> m_Lasers = new List<GameObject>();
    public List<GameObject> m_Lights = new List<GameObject>();

    public override void AwakeGun()
    {
        base.AwakeGun();

        m_UpgradeTrees = new UpgradeTree[]
        {
            new UpgradeTreeLaserGunDammagePerSec(this),
        };

        m_Price = new Price(400);

        // The base flashes would fade, so Shoot adds non-fading lights for the lasers instead.
        m_IsShootingLight = false;
    }

    protected override void UpdateSpeedAttackBonus()
    {
        base.UpdateSpeedAttackBonus();

        foreach (GameObject laser in m_Lasers)
        {
            if (laser == null || laser.GetComponent<Bullet>() == null) continue;

            // For example, m_Damage 10 with a 1.2 speed bonus and a 1.5 damage bonus gives 18 per
            // laser.
            laser.GetComponent<Bullet>().m_Damage = m_Damage * m_SpeedAttackBonusPercent * m_DamageBonusPercent;
        }
    }

    protected override void UpdateDamageBonus()
    {
        base.UpdateDamageBonus();
        // Reuses the speed hook to reapply damage, which also restarts the shot timer through the
        // base hook.
        UpdateSpeedAttackBonus();
    }

    protected override List<GameObject> Shoot()
    {
        List<GameObject> bullets = base.Shoot();

        if (bullets != null)
        {
            m_IsAllowToShoot = false;

            for (int i = 0; i < bullets.Count; ++i)
            {
                // Index i pairs each bullet with its anchor because the base spawns one bullet per
                // anchor in order. Parenting keeps the laser attached to the anchor.
                bullets[i].transform.parent = m_AnchorsBullet[i];

                bullets[i].GetComponent<Bullet>().m_Damage = (m_Damage * m_SpeedAttackBonusPercent * m_DamageBonusPercent);
                m_Lasers.Add(bullets[i]);

                GameObject light = Light(m_AnchorsBullet[i]);
                if (light)
                {
                    light.GetComponent<GunShootLight>().m_IsDestroy = false;
                    m_Lights.Add(light);
                }
            }
        }
        return bullets;
    }

    public override void StopShoot()
    {
        base.StopShoot();

        for (int i = 0; i < m_Lasers.Count; ++i)
        {
            Pool.DestroyToPool(m_Lasers[i]);
        }

        for (int i = 0; i < m_Lights.Count; ++i)
        {
            Pool.DestroyToPool(m_Lights[i]);
        }

        m_Lasers.Clear();
        m_Lights.Clear();
    }
}
