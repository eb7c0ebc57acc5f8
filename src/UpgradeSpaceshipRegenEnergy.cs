/// <summary>
/// When applied, sets how much energy per second the player spaceship regenerates by assigning
/// m_RegenEnergyBySec a fixed value, also shown as the label.
/// </summary>
public class UpgradeSpaceshipRegenEnergy : BaseUpgrade {
	protected float m_RegenEnergyBySec;

	public UpgradeSpaceshipRegenEnergy(Price price, float regenEnergyBySec, float timeUpgrading) : base(price, timeUpgrading){
		m_RegenEnergyBySec = regenEnergyBySec;
	}

	protected override void ActionUpgrade(){
		base.ActionUpgrade();
		Player.Instance.Spaceship.m_RegenEnergyBySec = m_RegenEnergyBySec;
	}

	public override string ToString(){
		return m_RegenEnergyBySec.ToString();
	}
}
