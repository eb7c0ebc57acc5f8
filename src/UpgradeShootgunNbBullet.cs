/*
 * Upgrade that sets a shotgun's bullets per shot when applied and shows that count as text.
 */
using UnityEngine;

public class UpgradeShootgunNbBullet : BaseUpgrade {
	
	protected Gun m_Gun;
	protected int m_NbBullet;
	
	/// <summary>
	/// Only a ShootgunGun is accepted here, and the apply step casts the stored gun back to that
	/// type.
	/// </summary>
	public UpgradeShootgunNbBullet( Price price, ShootgunGun gun, int nbBullet, float timeUpgrading)  : base( price, timeUpgrading){
		m_Gun = gun;
		m_NbBullet = nbBullet;
	}
	
	protected override void ActionUpgrade()
    {
		base.ActionUpgrade();
		((ShootgunGun)m_Gun).m_NbBulletPerShot = m_NbBullet;
	}
	
	public override string ToString(){
		return m_NbBullet.ToString();
	}
	
}
