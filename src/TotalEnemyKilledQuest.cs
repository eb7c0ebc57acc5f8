/*
 * Quest that counts enemies killed toward m_EnemyToKill from the player's m_EnemyKilled counter.
 * Each Update adds how much the counter changed since the previous Update and keeps the total no
 * higher than the target.
 */
using UnityEngine;
using SmartLocalization;

public class TotalEnemyKilledQuest : Quest
{
	public int m_EnemyToKill;

	public int m_TotalEnemyKilled;

	public int m_LastEnemyKilled;

	public TotalEnemyKilledQuest(int reward, int enemyToKill) : base(reward, "EnemyKilled", "Enemies killed: " + enemyToKill, LanguageManager.Instance.GetTextValue("QuestTotalKills").Replace("@", enemyToKill.ToString()))
	{
		m_EnemyToKill = enemyToKill;
	}

	public override string DescriptionComplement
	{
		get
		{
			m_DescriptionComplement = "(" + m_TotalEnemyKilled + "/" + m_EnemyToKill + ")";
			return base.DescriptionComplement;
		}
	}

	public override string InGameDescription
	{
		get
		{
			m_InGameDescription = m_TotalEnemyKilled + "/" + m_EnemyToKill;
			return base.InGameDescription;
		}
	}

	public override void Update()
	{
		base.Update();
		// For example, last seen 12 with counter 15 adds 3; a total of 48 toward 50 plus 5 is then
		// capped at 50.
		m_TotalEnemyKilled += Player.Instance.m_EnemyKilled - m_LastEnemyKilled;
		m_LastEnemyKilled = Player.Instance.m_EnemyKilled;
		m_TotalEnemyKilled = Mathf.Min(m_TotalEnemyKilled, m_EnemyToKill);

	}

	protected override bool CheckIsCompleted()
	{
		return m_TotalEnemyKilled >= m_EnemyToKill;
	}
}
