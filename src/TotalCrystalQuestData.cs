/*
 * Snapshots a quest's crystal total with the base quest save data, then writes it back after the
 * base state loads.
 */
using System;
using UnityEngine;

[Serializable]
public class TotalCrystalQuestData : Saver.QuestData
{
	public int m_TotalCrystalGained;

	public TotalCrystalQuestData(TotalCrystalQuest q) : base(q)
	{
		m_TotalCrystalGained = q.m_TotalCrystalGained;
	}

	public override void LoadQuest(Quest q)
	{
		// Base state is restored first, then the saved crystal count.
		base.LoadQuest(q);
		(q as TotalCrystalQuest).m_TotalCrystalGained = m_TotalCrystalGained;
	}
}
