/*
 * Sets up the gatling gun's damage and attack-speed upgrade trees and its 250-gold price.
 */
using UnityEngine;

public class GatlingGun : Gun
{
    public override void AwakeGun()
    {
        base.AwakeGun();

        m_UpgradeTrees = new UpgradeTree[]
        {
            new UpgradeTreeGatlingGunDamage(this),
            new UpgradeTreeGatlingGunAttackSpeed(this),
        };

        m_Price = new Price(250);
    }
}
