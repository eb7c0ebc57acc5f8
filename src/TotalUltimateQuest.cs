/*
 * Quest that counts ultimates launched toward m_UltimateToDo from the player's m_Ultimate counter.
 * Each Update adds the counter's change since the previous Update and caps the running total at
 * the target.
 */
using UnityEngine;
using SmartLocalization;

public class TotalUltimateQuest : Quest
{
	public int m_UltimateToDo;

	public int m_TotalUltimateLaunched;

	public int m_LastUltimateLaunched;

	public TotalUltimateQuest(int reward, int ultimateToDo) : base(reward, "Ultimate", "Ultimate: " + ultimateToDo,LanguageManager.Instance.GetTextValue("QuestTotalUltimate").Replace("@", ultimateToDo.ToString()))
	{
		m_UltimateToDo = ultimateToDo;
	}

	public override string DescriptionComplement
	{
		get
		{
			m_DescriptionComplement = "(" + m_TotalUltimateLaunched + "/" + m_UltimateToDo + ")";
			return base.DescriptionComplement;
		}
	}

	public override string InGameDescription
	{
		get
		{
			m_InGameDescription = m_TotalUltimateLaunched + "/" + m_UltimateToDo;
			return base.InGameDescription;
		}
	}

	public override void Update()
	{
		base.Update();
		// For example, last seen 5 with counter 7 adds 2; with 9 of 10 already, the total is
		// capped at 10.
		m_TotalUltimateLaunched += Player.Instance.m_Ultimate - m_LastUltimateLaunched;
		m_LastUltimateLaunched = Player.Instance.m_Ultimate;
		m_TotalUltimateLaunched = Mathf.Min(m_TotalUltimateLaunched, m_UltimateToDo);
	}

	protected override bool CheckIsCompleted()
	{
		return m_TotalUltimateLaunched >= m_UltimateToDo;
	}
}
