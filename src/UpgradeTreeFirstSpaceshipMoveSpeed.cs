/// <summary>
/// Four UpgradeSpaceshipMoveSpeed levels; Name looks up the key UpgradeMoveSpeed in LanguageManager
/// on each read, so it follows the current language.
/// </summary>
public class UpgradeTreeFirstSpaceshipMoveSpeed : UpgradeTree
{
    public UpgradeTreeFirstSpaceshipMoveSpeed() : base("UpgradeMoveSpeed",
            new UpgradeSpaceshipMoveSpeed(new Price(40), 12f, 60),
            new UpgradeSpaceshipMoveSpeed(new Price(80), 14f, 300),
            new UpgradeSpaceshipMoveSpeed(new Price(160), 17f, 600),
            new UpgradeSpaceshipMoveSpeed(new Price(300), 20f, 1200))
    {
    }
}
