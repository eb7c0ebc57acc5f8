/*
 * Quest that tracks crystals of one type gained toward m_CrystalToGain, read from the player's
 * crystal counter. Each Update adds how much the counter changed since the previous Update and
 * caps the total at the target. The description texts rebuild their progress string from the
 * current totals on every read.
 */
using UnityEngine;
using SmartLocalization;

public class TotalCrystalQuest : Quest
{
	public int m_CrystalToGain;

	public int m_TotalCrystalGained;

	public int m_LastCrystalGained;

	public Crystal.CrystalType m_TypeCrystal;

	/// <summary>
	/// The base constructor gets the crystal name without a space, then the spaced name with the
	/// target, then localized text with "@" replaced by the target.
	/// </summary>
	public TotalCrystalQuest(int reward, int crystalToGain, Crystal.CrystalType type) : base(reward, GetNameCrystal(type, false), GetNameCrystal(type, true) + ": " + crystalToGain, LanguageManager.Instance.GetTextValue("QuestTotalCrystal").Replace("@", crystalToGain.ToString()))
	{
		m_CrystalToGain = crystalToGain;
		m_TypeCrystal = type;
	}

	public override string DescriptionComplement
	{
		get
		{
			m_DescriptionComplement = "(" + m_TotalCrystalGained.ToString() + "/" + m_CrystalToGain + ")";
			return base.DescriptionComplement;
		}
	}

	public override string InGameDescription
	{
		get
		{
			m_InGameDescription = m_TotalCrystalGained.ToString() + "/" + m_CrystalToGain;
			return base.InGameDescription;
		}
	}

	public override void Update()
	{
		base.Update();
		// Adds the counter's change since the last Update; for example, last 4 and counter now 7
		// raises the total by 3 before the cap.
		m_TotalCrystalGained += GetCrystal() - m_LastCrystalGained;
		m_LastCrystalGained = GetCrystal();
		m_TotalCrystalGained = Mathf.Min(m_TotalCrystalGained, m_CrystalToGain);
	}

	/// <summary>
	/// Only GOLD reads the player's counter; BLUE, RED and any other type always count as 0.
	/// </summary>
	private int GetCrystal()
	{
		switch (m_TypeCrystal)
		{
		case Crystal.CrystalType.GOLD:
			return Player.Instance.m_GoldCrystal;
		}
		return 0;
	}

	/// <summary>
	/// Gives "GoldCrystal" when space is false and "Gold Crystal" when it is true; unknown types
	/// give "None".
	/// </summary>
	private static string GetNameCrystal(Crystal.CrystalType type, bool space = true)
	{
		string separator = string.Empty;
		if (space)
		{
			separator = " ";
		}
		switch (type)
		{
		case Crystal.CrystalType.BLUE:
			return "Blue" + separator + "Crystal";
		case Crystal.CrystalType.RED:
			return "Red" + separator + "Crystal";
		case Crystal.CrystalType.GOLD:
			return "Gold" + separator + "Crystal";
		default:
			return "None";
		}
	}

	protected override bool CheckIsCompleted()
	{
		return m_TotalCrystalGained >= m_CrystalToGain;
	}
}
