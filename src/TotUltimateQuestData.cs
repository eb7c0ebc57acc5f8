/*
 * Save record that copies a TotalUltimateQuest's launched ultimate count and restores it after the
 * base quest data loads.
 */
using System;
using UnityEngine;

[Serializable]
public class TotUltimateQuestData : Saver.QuestData
{
	public int m_TotalUltimateLaunched;

	public TotUltimateQuestData(TotalUltimateQuest q) : base(q)
	{
		m_TotalUltimateLaunched = q.m_TotalUltimateLaunched;
	}

	public override void LoadQuest(Quest q)
	{
		base.LoadQuest(q);
		(q as TotalUltimateQuest).m_TotalUltimateLaunched = m_TotalUltimateLaunched;
	}
}
