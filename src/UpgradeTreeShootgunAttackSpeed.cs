/// <summary>
/// Four UpgradeGunSpeedAttack levels for a ShootgunGun; if RestartUpgrade restores a start whose
/// time has already run out, that level completes at once.
/// </summary>
public class UpgradeTreeShootgunAttackSpeed : UpgradeTree
{
    public UpgradeTreeShootgunAttackSpeed(ShootgunGun gun) : base("UpgradeAttackSpeed",
            new UpgradeGunSpeedAttack(new Price(50), gun, 1.2f, 120),
            new UpgradeGunSpeedAttack(new Price(100), gun, 1.5f, 300),
            new UpgradeGunSpeedAttack(new Price(200), gun, 1.8f, 600),
            new UpgradeGunSpeedAttack(new Price(350), gun, 2.2f, 900))
    {
    }
}
