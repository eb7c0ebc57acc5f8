/*
 * Upgrade that sets a gun's auto-aim flag when applied and shows the chosen value as localized yes
 * or no text.
 */
using UnityEngine;
using SmartLocalization;

public class UpgradeGunAutoAim : BaseUpgrade {
	
	protected Gun m_Gun;
	protected bool m_IsAutoAim;
	
	private string m_YesText;
	private string m_NoText;
	
	public UpgradeGunAutoAim( Price price, Gun gun, bool isAutoAim, float timeUpgrading) : base( price, timeUpgrading){
		m_Gun = gun;
		m_IsAutoAim = isAutoAim;
		// Both texts are fetched once here, so a later language change does not affect what
		// ToString returns.
		m_YesText = LanguageManager.Instance.GetTextValue("Yes");
		m_NoText = LanguageManager.Instance.GetTextValue("No");
	}
	
	protected override void ActionUpgrade(){
		base.ActionUpgrade();
		m_Gun.m_IsAutoAim = m_IsAutoAim;
	}
	
	public override string ToString(){
		return (m_IsAutoAim)?m_YesText:m_NoText;
	}
	
}
