/*
 * Quest that counts perfect launches toward m_PerfectLaunchToDo from the player's m_PerfectLaunch
 * counter. Each Update adds the counter's change since the previous Update and caps the total at
 * the target. Unlike the other totals, this quest can also fail, depending on the battlefield
 * state.
 */
using UnityEngine;
using SmartLocalization;

public class TotalPerfectLaunchQuest : Quest
{
	public int m_PerfectLaunchToDo;

	public int m_TotalPerfectLaunched;

	public int m_LastPerfectLaunched;

	public TotalPerfectLaunchQuest(int reward, int perfectLaunchToDo) : base(reward, "PerfectLaunch", "Perfect Launch: " + perfectLaunchToDo, LanguageManager.Instance.GetTextValue("QuestTotalPerfectLaunch").Replace("@", perfectLaunchToDo.ToString()))
	{
		m_PerfectLaunchToDo = perfectLaunchToDo;
	}

	public override string DescriptionComplement
	{
		get
		{
			m_DescriptionComplement = "(" + m_TotalPerfectLaunched + "/" + m_PerfectLaunchToDo + ")";
			return base.DescriptionComplement;
		}
	}

	public override string InGameDescription
	{
		get
		{
			m_InGameDescription = m_TotalPerfectLaunched + "/" + m_PerfectLaunchToDo;
			return base.InGameDescription;
		}
	}

	public override void Update()
	{
		base.Update();
		// For example, last seen 1 with counter 2 adds 1, and the cap keeps the total at or below
		// the target.
		m_TotalPerfectLaunched += Player.Instance.m_PerfectLaunch - m_LastPerfectLaunched;
		m_LastPerfectLaunched = Player.Instance.m_PerfectLaunch;
		m_TotalPerfectLaunched = Mathf.Min(m_TotalPerfectLaunched, m_PerfectLaunchToDo);

	}

	protected override bool CheckIsCompleted()
	{
		return m_TotalPerfectLaunched >= m_PerfectLaunchToDo;
	}

	/// <summary>
	/// Counts as failed whenever the battlefield state is anything but WAIT and the target is not
	/// yet reached.
	/// </summary>
	protected override bool CheckIsFailed()
	{
		return BattleField.Instance.CurrentState != BattleField.State.WAIT && !CheckIsCompleted();
	}
}
