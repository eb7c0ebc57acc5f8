/// <summary>
/// Four UpgradeSpaceshipUltimate levels; StartUpgrade buys the current level's Price, from 100 up
/// to 800, before its timer starts.
/// </summary>
public class UpgradeTreeFirstSpaceshipUltimate : UpgradeTree
{
    public UpgradeTreeFirstSpaceshipUltimate() : base("UpgradeUltimate",
            new UpgradeSpaceshipUltimate(new Price(100), 2f, 300),
            new UpgradeSpaceshipUltimate(new Price(200), 3f, 600),
            new UpgradeSpaceshipUltimate(new Price(400), 5f, 1200),
            new UpgradeSpaceshipUltimate(new Price(800), 8f, 1800))
    {
    }
}
