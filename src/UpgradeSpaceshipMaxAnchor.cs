/// <summary>
/// Sets MaxAnchor on the player spaceship, which must be a PlayerFirstSpaceship, or the as cast
/// yields null and applying throws; the label shows the count.
/// </summary>
public class UpgradeSpaceshipMaxAnchor : BaseUpgrade {
	protected int m_MaxAnchor;

	public UpgradeSpaceshipMaxAnchor(Price price, int maxAnchor, float timeUpgrading) : base(price, timeUpgrading){
		m_MaxAnchor = maxAnchor;
	}

	protected override void ActionUpgrade(){
		base.ActionUpgrade();
		(Player.Instance.Spaceship as PlayerFirstSpaceship).MaxAnchor = m_MaxAnchor;
	}

	public override string ToString(){
		return m_MaxAnchor.ToString();
	}
}
