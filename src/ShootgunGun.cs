/*
 * Shotgun that fires m_NbBulletPerShot pooled bullets per anchor, each turned by a random spread,
 * and keeps its own firing timer with an optional first-shot delay.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShootgunGun : Gun
{
	public int m_NbBulletPerShot = 5;
	
	protected override void Init()
	{
		// Auto-aim is forced off before base.Init runs.
		m_IsAutoAim = false;
		base.Init();
	}
	public override void AwakeGun()
	{
		base.AwakeGun();
		m_UpgradeTrees = new UpgradeTree[]{new UpgradeTreeShootgunAttackSpeed(this), new UpgradeTreeShootgunNbBullets(this)};
		m_Price = new Price(100);
	}
	
	protected override List<GameObject> Shoot()
	{
		if(!m_IsAllowToShoot)
		{
			return null;

		}
		
		m_Time += Time.deltaTime;

		if(m_IsDelay && m_DelayAttack != 0f)
		{
			if(m_Time < m_DelayAttack)
			{
				return null;

			}
			m_IsDelay = false;

			// After the delay, the timer is set to one full interval so the first volley fires at
			// once.
			m_Time = 1f / (m_AttackSpeed * m_SpeedAttackBonusPercent);

		}
		
		// The interval is 1 / (attack speed * bonus): speed 2 with bonus 1 fires every 0.5 s.
		if (m_Time < 1f / (m_AttackSpeed * m_SpeedAttackBonusPercent))
			return null;
		// Subtracting the interval instead of zeroing keeps leftover time for the next shot.
		m_Time -= 1f / (m_AttackSpeed * m_SpeedAttackBonusPercent);

		List<GameObject> bulletList = new List<GameObject>();
		foreach (var bulletPoint in m_AnchorsBullet)
		{
			for (int i = 0; i < m_NbBulletPerShot; i++)
			{
				GameObject bullet = Pool.Load("Prefabs/Bullets/"+m_PrefabBullet);
				bullet.transform.position = bulletPoint.position;
				bullet.transform.rotation = bulletPoint.rotation;
				// The integer overload returns -25 to 24 degrees.
				bullet.transform.Rotate(new Vector3(0,0,Random.Range(-25, 25)));
				Bullet bulletComponent = bullet.GetComponent<Bullet>();
				bulletComponent.m_IsAllyBullet = m_IsAllyGun;
				bulletList.Add(bullet);

				// A positive flat damage takes priority with multiplier 1; otherwise only the
				// damage multiplier is set.
				if (m_Damage > 0)
				{
					bulletComponent.m_Damage = m_Damage * m_DamageBonusPercent;
					bulletComponent.m_MultDamage = 1;
				}
				else
				{
					bulletComponent.m_MultDamage = m_MulDamage * m_DamageBonusPercent;
				}
				// Pool.Init is called after the bullet is configured.
				Pool.Init(bullet);
			}
			Light(bulletPoint);
		}
		return bulletList;
	}
}
