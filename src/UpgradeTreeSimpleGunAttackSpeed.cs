/// <summary>
/// Five UpgradeGunSpeedAttack levels for a SimpleGun, one more than the other attack-speed trees,
/// so UpgradeCount gives 5 and CurrentUpgrade ends at 6.
/// </summary>
public class UpgradeTreeSimpleGunAttackSpeed : UpgradeTree
{
    public UpgradeTreeSimpleGunAttackSpeed(SimpleGun gun) : base("UpgradeAttackSpeed",
            new UpgradeGunSpeedAttack(new Price(10), gun, 2.5f, 30),
            new UpgradeGunSpeedAttack(new Price(20), gun, 3f, 60),
            new UpgradeGunSpeedAttack(new Price(40), gun, 3.5f, 120),
            new UpgradeGunSpeedAttack(new Price(80), gun, 4f, 300),
            new UpgradeGunSpeedAttack(new Price(150), gun, 5f, 600))
    {
    }
}
