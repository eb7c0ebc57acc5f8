/*
 * Save record that copies an UltimateQuest's best ultimate count and restores it after the base
 * quest data loads.
 */
using System;
using UnityEngine;

[Serializable]
public class UltimateQuestData : Saver.QuestData
{
	public int m_UltimateLaunched;

	public UltimateQuestData(UltimateQuest q) : base(q)
	{
		m_UltimateLaunched = q.m_UltimateLaunched;
	}

	public override void LoadQuest(Quest q)
	{
		base.LoadQuest(q);
		(q as UltimateQuest).m_UltimateLaunched = m_UltimateLaunched;
	}
}
