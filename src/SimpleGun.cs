/*
 * Basic gun with attack-speed and auto-aim upgrade trees and a price of 10.
 */
using UnityEngine;

public class SimpleGun : Gun
{
	public override void AwakeGun()
	{
		base.AwakeGun();
		m_UpgradeTrees = new UpgradeTree[]{new UpgradeTreeSimpleGunAttackSpeed(this), new UpgradeTreeSimpleGunIsAutoAim(this)};
		m_Price = new Price(10);
	}
}
