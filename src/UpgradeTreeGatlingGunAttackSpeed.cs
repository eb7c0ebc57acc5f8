/// <summary>
/// Four UpgradeGunSpeedAttack levels for a GatlingGun; they share the title key UpgradeAttackSpeed
/// with the DoubleGun, SimpleGun and ShootgunGun trees.
/// </summary>
public class UpgradeTreeGatlingGunAttackSpeed : UpgradeTree
{
    public UpgradeTreeGatlingGunAttackSpeed(GatlingGun gun) : base("UpgradeAttackSpeed",
            new UpgradeGunSpeedAttack(new Price(100), gun, 10f, 300),
            new UpgradeGunSpeedAttack(new Price(200), gun, 12f, 600),
            new UpgradeGunSpeedAttack(new Price(350), gun, 14f, 900),
            new UpgradeGunSpeedAttack(new Price(500), gun, 16f, 1200))
    {
    }
}
