using UnityEngine;
using SmartLocalization;

public class TotalCrystalQuest : Quest
{
	public int m_CrystalToGain;

	public int m_TotalCrystalGained;

	public int m_LastCrystalGained;

	public Crystal.CrystalType m_TypeCrystal;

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
		m_TotalCrystalGained += GetCrystal() - m_LastCrystalGained;
		m_LastCrystalGained = GetCrystal();
		m_TotalCrystalGained = Mathf.Min(m_TotalCrystalGained, m_CrystalToGain);
	}

	private int GetCrystal()
	{
		Crystal.CrystalType typeCrystal = m_TypeCrystal;
		if (typeCrystal != 0)
		{
	
		}
		else
		{
			return Player.Instance.m_GoldCrystal;
		}
		return 0;
	}

	private static string GetNameCrystal(Crystal.CrystalType type, bool space = true)
	{
		string text = string.Empty;
		if (space)
		{
			text = " ";
		}
		switch (type)
		{
		case Crystal.CrystalType.BLUE:
			return "Blue" + text + "Crystal";
		case Crystal.CrystalType.RED:
			return "Red" + text + "Crystal";
		case Crystal.CrystalType.GOLD:
			return "Gold" + text + "Crystal";
		default:
			return "None";
		}
	}

	protected override bool CheckIsCompleted()
	{
		return m_TotalCrystalGained >= m_CrystalToGain;
	}
}
