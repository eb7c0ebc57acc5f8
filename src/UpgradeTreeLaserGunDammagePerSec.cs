/// <summary>
/// Four UpgradeLaserGunDammagePerSec levels for a LaserGun; GetTimeLeftUpgrading subtracts the
/// wall-clock seconds since the start from the current level's GetTimeUpgrading.
/// </summary>
public class UpgradeTreeLaserGunDammagePerSec : UpgradeTree
{
    public UpgradeTreeLaserGunDammagePerSec(LaserGun gun) : base("UpgradeDamagePerSec",
            new UpgradeLaserGunDammagePerSec(new Price(150), gun, 75f, 600),
            new UpgradeLaserGunDammagePerSec(new Price(300), gun, 100f, 900),
            new UpgradeLaserGunDammagePerSec(new Price(500), gun, 150f, 1200),
            new UpgradeLaserGunDammagePerSec(new Price(800), gun, 200f, 1800))
    {
    }
}
