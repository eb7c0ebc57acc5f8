/*
 * An upgrade that adds a fraction to the player spaceship's life bonus when applied and subtracts
 * it on undo. It works through Player.Instance rather than its gun. The name and ship label are
 * localized once at construction and copied by Clone.
 */
using UnityEngine;
using SmartLocalization;

public class NanoLife : Nanotechnology
{
	#region Members
	private float m_BonusPercent;
	private string m_Name;
	private string m_Spaceship;
	#endregion
	
	#region Constructors
	public NanoLife(float bonusPercent)
	{
		m_BonusPercent = bonusPercent;
		m_Name = LanguageManager.Instance.GetTextValue( "Life" );
		m_Spaceship = LanguageManager.Instance.GetTextValue( "Spaceship" );
	}
	public NanoLife(NanoLife nano) : base (nano)
	{
		m_BonusPercent = nano.m_BonusPercent;
		m_Name = nano.m_Name;
		m_Spaceship = nano.m_Spaceship;
	}
	#endregion
	
	#region Override Methods
	public override Nanotechnology Clone ()
	{
		return new NanoLife(this);
	}
	public override void ActionNanotechnology ()
	{
		base.ActionNanotechnology ();
		Player.Instance.Spaceship.LifeBonusPercent += m_BonusPercent;
	}
	
	public override void UndoActionNanotechnology ()
	{
		base.ActionNanotechnology ();
		Player.Instance.Spaceship.LifeBonusPercent -= m_BonusPercent;
	}
	public override string ToString ()
	{
		// Example: 0.3 gives "+30% " plus the name, then the ship label in parentheses.
		return "+" + ((int)(m_BonusPercent * 100.0f)).ToString () + "% " + m_Name + " (" + m_Spaceship + ")";
	}
	#endregion
}
