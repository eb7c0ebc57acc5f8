/// <summary>
/// Sets the player spaceship's maximum life and refills current life to it, so buying also heals;
/// the label truncates, e.g. 150.7 shows 150.
/// </summary>
public class UpgradeSpaceshipMaxLife : BaseUpgrade {
	protected float m_MaxLife;

	public UpgradeSpaceshipMaxLife(Price price, float maxLife, float timeUpgrading) : base(price, timeUpgrading){
		m_MaxLife = maxLife;
	}

	protected override void ActionUpgrade(){
		base.ActionUpgrade();
		Player.Instance.Spaceship.m_MaxLife = m_MaxLife;
		Player.Instance.Spaceship.Life = m_MaxLife;
	}

	public override string ToString(){
		return ((int)m_MaxLife).ToString();
	}
}
