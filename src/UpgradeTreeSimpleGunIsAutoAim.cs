/// <summary>
/// One UpgradeGunAutoAim level for a SimpleGun, at Price(40), the lowest of the three auto-aim
/// trees.
/// </summary>
public class UpgradeTreeSimpleGunIsAutoAim : UpgradeTree
{
    public UpgradeTreeSimpleGunIsAutoAim(SimpleGun gun) : base("UpgradeAutoAim",
            new UpgradeGunAutoAim(new Price(40), gun, true, 180))
    {
    }
}
