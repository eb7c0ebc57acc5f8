/*
 * Upgrade that, when applied, writes a scaled-down per-second damage figure onto a laser gun and
 * onto each of its existing lasers.
 */
using UnityEngine;

public class UpgradeLaserGunDammagePerSec : BaseUpgrade {
	
	protected LaserGun m_Gun;
	protected float m_DammagePerSec;
	
	public UpgradeLaserGunDammagePerSec( Price price, LaserGun gun, float damagePerSec, float timeUpgrading)  : base( price, timeUpgrading){
		m_Gun = gun;
		m_DammagePerSec = damagePerSec;
	}
	
	protected override void ActionUpgrade()
    {
		base.ActionUpgrade();
		
		// The gun and its lasers store the figure divided by 50, so 100 becomes 2.
		m_Gun.m_Damage = m_DammagePerSec/50.0f;
		foreach(GameObject laser in m_Gun.m_Lasers){
			if(laser == null) continue;
			Laser laserComp = laser.GetComponent<Laser>();
			if(laserComp){
				laserComp.m_Damage = m_DammagePerSec/50.0f;
			}
		}
	}
	
	public override string ToString(){
		// The value is truncated, so 12.7 shows as 12.
		return ((int)m_DammagePerSec).ToString();
	}
	
}
