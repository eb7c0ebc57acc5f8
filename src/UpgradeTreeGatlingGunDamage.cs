/// <summary>
/// Four UpgradeGunDamage levels for a GatlingGun; the MissileGun damage tree uses the same upgrade
/// class and title key with other numbers.
/// </summary>
public class UpgradeTreeGatlingGunDamage : UpgradeTree
{
    public UpgradeTreeGatlingGunDamage(GatlingGun gun) : base("UpgradeDamage",
            new UpgradeGunDamage(new Price(100), gun, 1.5f, 300),
            new UpgradeGunDamage(new Price(200), gun, 2f, 600),
            new UpgradeGunDamage(new Price(350), gun, 2.5f, 900),
            new UpgradeGunDamage(new Price(500), gun, 3f, 1200))
    {
    }
}
