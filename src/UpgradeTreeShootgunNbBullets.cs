/// <summary>
/// Four UpgradeShootgunNbBullet levels; the whole numbers 6, 7, 8 and 10 rise with each level, and
/// the last step skips 9.
/// </summary>
public class UpgradeTreeShootgunNbBullets : UpgradeTree
{
    public UpgradeTreeShootgunNbBullets(ShootgunGun gun) : base("UpgradeNbBullets",
            new UpgradeShootgunNbBullet(new Price(80), gun, 6, 180),
            new UpgradeShootgunNbBullet(new Price(150), gun, 7, 420),
            new UpgradeShootgunNbBullet(new Price(250), gun, 8, 720),
            new UpgradeShootgunNbBullet(new Price(400), gun, 10, 1200))
    {
    }
}
