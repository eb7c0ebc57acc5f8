/*
 * Save record that copies a TotalNuclearExplosionQuest's kill total, stored as m_TotalEnemyKilled,
 * and restores it after the base quest data loads.
 */
using System;
using UnityEngine;

[Serializable]
public class TotNuclearExplosionQuestData : Saver.QuestData
{
	public int m_TotalEnemyKilled;

	public TotNuclearExplosionQuestData(TotalNuclearExplosionQuest q) : base(q)
	{
		m_TotalEnemyKilled = q.m_TotalEnemyKilled;
	}

	public override void LoadQuest(Quest q)
	{
		base.LoadQuest(q);
		(q as TotalNuclearExplosionQuest).m_TotalEnemyKilled = m_TotalEnemyKilled;
	}
}
