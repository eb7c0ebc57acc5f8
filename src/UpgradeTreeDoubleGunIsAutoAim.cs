/// <summary>
/// One UpgradeGunAutoAim level: once it is done, CurrentUpgrade returns 2 and CanUpgrade is false.
/// </summary>
public class UpgradeTreeDoubleGunIsAutoAim : UpgradeTree
{
    public UpgradeTreeDoubleGunIsAutoAim(DoubleGun gun) : base("UpgradeAutoAim",
            new UpgradeGunAutoAim(new Price(100), gun, true, 300))
    {
    }
}
