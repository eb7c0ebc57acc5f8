/// <summary>
/// Sets the ultimate's damage on the player spaceship, which must be a PlayerFirstSpaceship,
/// otherwise the as cast yields null and applying throws.
/// </summary>
public class UpgradeSpaceshipUltimate : BaseUpgrade {
	protected float m_Damage;

	public UpgradeSpaceshipUltimate(Price price, float damage, float timeUpgrading) : base(price, timeUpgrading){
		m_Damage = damage;
	}

	protected override void ActionUpgrade(){
		base.ActionUpgrade();
		(Player.Instance.Spaceship as PlayerFirstSpaceship).DamageUltimate = m_Damage;
	}

	public override string ToString(){
		return m_Damage.ToString();
	}
}
