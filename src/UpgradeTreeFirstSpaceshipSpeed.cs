/// <summary>
/// Four UpgradeSpaceshipSpeed levels; CanUpgrade stays false while one level is upgrading, so the
/// next level must wait for EndUpgrade.
/// </summary>
public class UpgradeTreeFirstSpaceshipSpeed : UpgradeTree
{
    public UpgradeTreeFirstSpaceshipSpeed() : base("UpgradeSpeed",
            new UpgradeSpaceshipSpeed(new Price(40), 30f, 60),
            new UpgradeSpaceshipSpeed(new Price(80), 35f, 300),
            new UpgradeSpaceshipSpeed(new Price(160), 40f, 600),
            new UpgradeSpaceshipSpeed(new Price(300), 50f, 1200))
    {
    }
}
