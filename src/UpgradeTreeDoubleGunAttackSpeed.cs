/// <summary>
/// Four UpgradeGunSpeedAttack levels for a DoubleGun, taken in array order by the base tree; each
/// level's price and both numbers rise.
/// </summary>
public class UpgradeTreeDoubleGunAttackSpeed : UpgradeTree
{
    public UpgradeTreeDoubleGunAttackSpeed(DoubleGun gun) : base("UpgradeAttackSpeed",
            new UpgradeGunSpeedAttack(new Price(30), gun, 2.5f, 60),
            new UpgradeGunSpeedAttack(new Price(60), gun, 3f, 180),
            new UpgradeGunSpeedAttack(new Price(120), gun, 3.5f, 300),
            new UpgradeGunSpeedAttack(new Price(200), gun, 4f, 600))
    {
    }
}
