/// <summary>
/// When applied, sets the current player spaceship's m_Speed to a fixed value and displays that
/// value; m_CurrentSpeedUp, which UpgradeSpaceshipSpeed sets, is left alone.
/// </summary>
public class UpgradeSpaceshipMoveSpeed : BaseUpgrade {
	protected float m_NewSpeed;

	public UpgradeSpaceshipMoveSpeed(Price price, float newSpeed, float timeUpgrading) : base(price, timeUpgrading){
		m_NewSpeed = newSpeed;
	}

	protected override void ActionUpgrade(){
		base.ActionUpgrade();
		Player.Instance.Spaceship.m_Speed = m_NewSpeed;
	}

	public override string ToString(){
		return m_NewSpeed.ToString();
	}
}
