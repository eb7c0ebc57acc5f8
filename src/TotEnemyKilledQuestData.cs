/*
 * Save record that copies a TotalEnemyKilledQuest's running kill total and writes it back after
 * the base quest data loads.
 */
using System;
using UnityEngine;

[Serializable]
public class TotEnemyKilledQuestData : Saver.QuestData
{
	public int m_TotalEnemyKilled;

	public TotEnemyKilledQuestData(TotalEnemyKilledQuest q) : base(q)
	{
		m_TotalEnemyKilled = q.m_TotalEnemyKilled;
	}

	public override void LoadQuest(Quest q)
	{
		base.LoadQuest(q);
		(q as TotalEnemyKilledQuest).m_TotalEnemyKilled = m_TotalEnemyKilled;
	}
}
