using UnityEngine;

/// <summary>
/// When applied, sizes the player spaceship's child Magnet collider to the new radius and activates
/// it only for a nonzero size, so a size of 0 turns the magnet off.
/// </summary>
public class UpgradeSpaceshipCrystalMagnet : BaseUpgrade {
	protected float m_NewSize;
	protected string m_NoneText;

	public UpgradeSpaceshipCrystalMagnet(Price price, float newSize, float timeUpgrading) : base(price, timeUpgrading){
		m_NewSize = newSize;
		// Localized once here, so later language changes don't affect the label.
		m_NoneText = SmartLocalization.LanguageManager.Instance.GetTextValue("None");
	}

	protected override void ActionUpgrade(){
		base.ActionUpgrade();
		GameObject magnet = Player.Instance.Spaceship.transform.FindChild("Magnet").gameObject;
		magnet.GetComponent<CircleCollider2D>().radius = m_NewSize;
		magnet.SetActive(m_NewSize != 0);
	}

	public override string ToString(){
		if(m_NewSize == 0){
			return m_NoneText;
		}
		return m_NewSize.ToString();
	}
}
