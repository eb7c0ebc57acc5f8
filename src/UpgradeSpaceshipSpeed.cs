/// <summary>
/// When applied, sets the player spaceship's m_CurrentSpeedUp, not its base m_Speed, to a fixed
/// value, which the label also shows.
/// </summary>
public class UpgradeSpaceshipSpeed : BaseUpgrade {
	protected float m_Speed;

	public UpgradeSpaceshipSpeed(Price price, float speed, float timeUpgrading) : base(price, timeUpgrading){
		m_Speed = speed;
	}

	protected override void ActionUpgrade(){
		base.ActionUpgrade();
		Player.Instance.Spaceship.m_CurrentSpeedUp = m_Speed;
	}

	public override string ToString(){
		return m_Speed.ToString();
	}
}
