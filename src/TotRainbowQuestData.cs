/*
 * Save record that keeps a TotalRainbowBoostQuest's rainbow total in a field named
 * m_TotalEnemyKilled, restored after the base quest data loads.
 */
using System;
using UnityEngine;

[Serializable]
public class TotRainbowQuestData : Saver.QuestData
{
	public int m_TotalEnemyKilled;

	public TotRainbowQuestData(TotalRainbowBoostQuest q) : base(q)
	{
		m_TotalEnemyKilled = q.m_TotalRainbowGained;
	}

	public override void LoadQuest(Quest q)
	{
		base.LoadQuest(q);
		(q as TotalRainbowBoostQuest).m_TotalRainbowGained = m_TotalEnemyKilled;
	}
}
