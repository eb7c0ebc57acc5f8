/// <summary>
/// Three UpgradeSpaceshipMaxAnchor levels; the whole numbers 3, 4 and 5 go up by one per level, and
/// prices rise with them.
/// </summary>
public class UpgradeTreeFirstSpaceshipMaxAnchor : UpgradeTree
{
    public UpgradeTreeFirstSpaceshipMaxAnchor() : base("UpgradeMaxAnchor",
            new UpgradeSpaceshipMaxAnchor(new Price(100), 3, 300),
            new UpgradeSpaceshipMaxAnchor(new Price(300), 4, 900),
            new UpgradeSpaceshipMaxAnchor(new Price(600), 5, 1800))
    {
    }
}
