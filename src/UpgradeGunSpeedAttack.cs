/// <summary>
/// A one-time purchase that, once applied through BaseUpgrade, overwrites the given gun's attack
/// speed with a fixed value; ToString shows that value.
/// </summary>
public class UpgradeGunSpeedAttack : BaseUpgrade {
	protected Gun m_Gun;
	protected float m_NewSpeedAttack;

	public UpgradeGunSpeedAttack(Price price, Gun gun, float newSpeedAttack, float timeUpgrading) : base(price, timeUpgrading){
		m_Gun = gun;
		m_NewSpeedAttack = newSpeedAttack;
	}

	protected override void ActionUpgrade(){
		base.ActionUpgrade();
		m_Gun.m_AttackSpeed = m_NewSpeedAttack;
	}

	public override string ToString(){
		return m_NewSpeedAttack.ToString();
	}
}
