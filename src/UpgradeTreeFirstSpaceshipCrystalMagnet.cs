/// <summary>
/// Four UpgradeSpaceshipCrystalMagnet levels taken in array order; level 1 costs Price(30), and
/// once all four are done CurrentUpgrade returns 5, so CanUpgrade is false.
/// </summary>
public class UpgradeTreeFirstSpaceshipCrystalMagnet : UpgradeTree
{
    public UpgradeTreeFirstSpaceshipCrystalMagnet() : base("UpgradeCrystalMagnet",
            new UpgradeSpaceshipCrystalMagnet(new Price(30), 1f, 60),
            new UpgradeSpaceshipCrystalMagnet(new Price(80), 1.5f, 300),
            new UpgradeSpaceshipCrystalMagnet(new Price(160), 2f, 600),
            new UpgradeSpaceshipCrystalMagnet(new Price(300), 3f, 1200))
    {
    }
}
