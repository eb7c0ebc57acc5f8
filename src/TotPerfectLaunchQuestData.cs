/*
 * Save record that copies a TotalPerfectLaunchQuest's perfect launch count and restores it onto
 * the quest after the base quest data loads.
 */
using System;
using UnityEngine;

[Serializable]
public class TotPerfectLaunchQuestData : Saver.QuestData
{
	public int m_TotalPerfectLaunched;

	public TotPerfectLaunchQuestData(TotalPerfectLaunchQuest q) : base(q)
	{
		m_TotalPerfectLaunched = q.m_TotalPerfectLaunched;
	}

	public override void LoadQuest(Quest q)
	{
		base.LoadQuest(q);
		(q as TotalPerfectLaunchQuest).m_TotalPerfectLaunched = m_TotalPerfectLaunched;
	}
}
