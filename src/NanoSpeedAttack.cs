/*
 * A gun upgrade that raises its gun's attack-speed bonus by a fixed fraction when applied and
 * lowers it by the same fraction on undo. The clone constructor copies the fraction and the
 * localized name from a template.
 */
using UnityEngine;
using SmartLocalization;


public class NanoSpeedAttack : Nanotechnology
{
	#region Members
	private float m_BonusPercent;
	private string m_Name;
	#endregion
	
	#region Constructors
	public NanoSpeedAttack(float bonusPercent)
	{
		m_BonusPercent = bonusPercent;
		m_Name = LanguageManager.Instance.GetTextValue( "SpeedAttack" );
	}	
	public NanoSpeedAttack(NanoSpeedAttack nano) : base (nano)
	{
		m_BonusPercent = nano.m_BonusPercent;
		m_Name = nano.m_Name;
	}
	#endregion
	
	#region Override Methods
	public override Nanotechnology Clone ()
	{
		return new NanoSpeedAttack(this);
	}
	public override void ActionNanotechnology ()
	{
		base.ActionNanotechnology ();
		m_Gun.SpeedAttackBonusPercent += m_BonusPercent;
	}
	
	public override void UndoActionNanotechnology ()
	{
		base.ActionNanotechnology ();
		m_Gun.SpeedAttackBonusPercent -= m_BonusPercent;
	}
	
	public override string ToString ()
	{
		// For example, 0.1 shows as "+10% " followed by the localized name, with no ship label.
		return "+" + ((int)(m_BonusPercent * 100.0f)).ToString () + "% " + m_Name;
	}
	#endregion
}
