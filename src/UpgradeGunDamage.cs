/// <summary>
/// A one-time purchase that, when applied, replaces the given gun's damage with a fixed value and
/// shows that value as its text.
/// </summary>
public class UpgradeGunDamage : BaseUpgrade {
	protected Gun m_Gun;
	protected float m_NewDamage;

	public UpgradeGunDamage(Price price, Gun gun, float newDamage, float timeUpgrading) : base(price, timeUpgrading){
		m_Gun = gun;
		m_NewDamage = newDamage;
	}

	protected override void ActionUpgrade(){
		base.ActionUpgrade();
		m_Gun.m_Damage = m_NewDamage;
	}

	public override string ToString(){
		return m_NewDamage.ToString();
	}
}
