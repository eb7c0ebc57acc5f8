/// <summary>
/// Four UpgradeGunDamage levels for a MissileGun, priced 120 to 600; UpdateUpgradingTrees ends the
/// running level once no time is left.
/// </summary>
public class UpgradeTreeMissileGunAttackDamage : UpgradeTree
{
    public UpgradeTreeMissileGunAttackDamage(MissileGun gun) : base("UpgradeDamage",
            new UpgradeGunDamage(new Price(120), gun, 6f, 300),
            new UpgradeGunDamage(new Price(250), gun, 8f, 600),
            new UpgradeGunDamage(new Price(400), gun, 10f, 900),
            new UpgradeGunDamage(new Price(600), gun, 13f, 1200))
    {
    }
}
