/*
 * Sets up the double gun's attack-speed and auto-aim upgrade trees and its 50-gold price.
 */
using UnityEngine;

public class DoubleGun : Gun
{
    public override void AwakeGun()
    {
        base.AwakeGun();

        m_UpgradeTrees = new UpgradeTree[]
        {
            new UpgradeTreeDoubleGunAttackSpeed(this),
            new UpgradeTreeDoubleGunIsAutoAim(this),
        };

        m_Price = new Price(50);
    }
}
