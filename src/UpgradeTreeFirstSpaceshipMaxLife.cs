/// <summary>
/// Four UpgradeSpaceshipMaxLife levels; on a fresh tree, ForceUpgradeLevel(3) forces the entries at
/// indices 0 and 1 and stops before index 2.
/// </summary>
public class UpgradeTreeFirstSpaceshipMaxLife : UpgradeTree
{
    public UpgradeTreeFirstSpaceshipMaxLife() : base("UpgradeMaxLife",
            new UpgradeSpaceshipMaxLife(new Price(50), 125f, 60),
            new UpgradeSpaceshipMaxLife(new Price(100), 150f, 300),
            new UpgradeSpaceshipMaxLife(new Price(200), 200f, 600),
            new UpgradeSpaceshipMaxLife(new Price(400), 250f, 1200))
    {
    }
}
