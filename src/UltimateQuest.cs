/*
 * Quest whose progress is the highest player m_Ultimate value seen, capped at m_UltimateToDo,
 * rather than a sum of changes.
 */
using UnityEngine;
using SmartLocalization;

public class UltimateQuest : Quest
{
	public int m_UltimateToDo;

	public int m_UltimateLaunched;

	public UltimateQuest(int reward, int ultimateToDo) : base(reward, "Ultimate", "Ultimate: " + ultimateToDo, LanguageManager.Instance.GetTextValue("QuestUltimate").Replace("@", ultimateToDo.ToString()))
	{
		m_UltimateToDo = ultimateToDo;
	}

	public override string DescriptionComplement
	{
		get
		{
			m_DescriptionComplement = "(" + m_UltimateLaunched + "/" + m_UltimateToDo + ")";
			return base.DescriptionComplement;
		}
	}

	public override string InGameDescription
	{
		get
		{
			// The in-game text reads the player's counter directly instead of m_UltimateLaunched,
			// so it can differ from the stored progress.
			m_InGameDescription = Mathf.Min(Player.Instance.m_Ultimate, m_UltimateToDo) + "/" + m_UltimateToDo;
			return base.InGameDescription;
		}
	}

	public override void Update()
	{
		base.Update();
		// For example, stored 3 with counter 1 keeps 3, and counter 8 with a target of 5 stores 5.
		m_UltimateLaunched = Mathf.Max(Player.Instance.m_Ultimate, m_UltimateLaunched);
		m_UltimateLaunched = Mathf.Min(m_UltimateLaunched, m_UltimateToDo);
	}

	protected override bool CheckIsCompleted()
	{
		return m_UltimateLaunched >= m_UltimateToDo;
	}
}
