/*
 * Quest that counts rainbow boosts gained toward m_RainbowToGain from the player's
 * m_TotalRainbowBoost counter. Each Update adds the counter's change since the previous Update and
 * caps the total at the target.
 */
using UnityEngine;
using SmartLocalization;

public class TotalRainbowBoostQuest : Quest
{
	public int m_RainbowToGain;

	public int m_TotalRainbowGained;

	public int m_LastRainbowGained;

	public TotalRainbowBoostQuest(int reward, int RainbowToGain) : base(reward, "RainbowBoost", "Rainbow boost: " + RainbowToGain, LanguageManager.Instance.GetTextValue("QuestTotalRainbowBoost").Replace("@", RainbowToGain.ToString()))
	{
		m_RainbowToGain = RainbowToGain;
	}

	public override string DescriptionComplement
	{
		get
		{
			m_DescriptionComplement = "(" + m_TotalRainbowGained + "/" + m_RainbowToGain + ")";
			return base.DescriptionComplement;
		}
	}

	public override string InGameDescription
	{
		get
		{
			m_InGameDescription = m_TotalRainbowGained + "/" + m_RainbowToGain;
			return base.InGameDescription;
		}
	}

	public override void Update()
	{
		base.Update();
		// For example, last seen 0 with counter 1 adds 1; with a target of 3, three such gains
		// complete the quest.
		m_TotalRainbowGained += Player.Instance.m_TotalRainbowBoost - m_LastRainbowGained;
		m_LastRainbowGained = Player.Instance.m_TotalRainbowBoost;
		m_TotalRainbowGained = Mathf.Min(m_TotalRainbowGained, m_RainbowToGain);
	}

	protected override bool CheckIsCompleted()
	{
		return m_TotalRainbowGained >= m_RainbowToGain;
	}
}
