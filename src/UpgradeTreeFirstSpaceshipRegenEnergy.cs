/// <summary>
/// Four UpgradeSpaceshipRegenEnergy levels; ToString lists them as lines numbered 1 to 4, each
/// followed by that upgrade's own text.
/// </summary>
public class UpgradeTreeFirstSpaceshipRegenEnergy : UpgradeTree
{
    public UpgradeTreeFirstSpaceshipRegenEnergy() : base("UpgradeRegenEnergy",
            new UpgradeSpaceshipRegenEnergy(new Price(50), 1.5f, 120),
            new UpgradeSpaceshipRegenEnergy(new Price(100), 2f, 300),
            new UpgradeSpaceshipRegenEnergy(new Price(200), 3f, 600),
            new UpgradeSpaceshipRegenEnergy(new Price(400), 4f, 1200))
    {
    }
}
