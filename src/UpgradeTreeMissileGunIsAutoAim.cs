/// <summary>
/// One UpgradeGunAutoAim level for a MissileGun; no level follows it.
/// </summary>
public class UpgradeTreeMissileGunIsAutoAim : UpgradeTree
{
    public UpgradeTreeMissileGunIsAutoAim(MissileGun gun) : base("UpgradeAutoAim",
            new UpgradeGunAutoAim(new Price(300), gun, true, 900))
    {
    }
}
