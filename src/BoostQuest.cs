/*
 * Defines a quest that is met once the player's counter for one boost type (speed, energy or aid)
 * reaches a target, plus a serializable record that saves and restores its progress. Update reads
 * the Player singleton on each call and keeps m_BoostGained as a running maximum capped at the
 * target, and CheckIsCompleted and the menu text read that field. The base constructor receives an
 * unspaced name, a spaced title with the target, and a localized text whose "@" and "#"
 * placeholders are filled with the target and the localized boost name.
 */
using UnityEngine;
using SmartLocalization;

public class BoostQuest : Quest
{
    public int m_BoostToGain;
    /// <summary>
    /// Highest boost count seen so far, never above m_BoostToGain; Update only raises it, so
    /// progress survives when the player's counter drops.
    /// </summary>
    public int m_BoostGained;
    public BaseBoost.BoostType m_TypeBoost;

    public BoostQuest( int reward, int boostToGain, BaseBoost.BoostType type ) : base( reward, GetBoostName( type, false ), GetBoostName( type) + ": " + boostToGain, LanguageManager.Instance.GetTextValue( "QuestBoost" ).Replace( "@", boostToGain.ToString() ).Replace( "#", GetLocalizedBoostName( type ) ) )
    {
        m_BoostToGain = boostToGain;
        m_TypeBoost = type;
    }

    override public string DescriptionComplement
    {
        get
        {
            // Built from the stored best rather than the live counter, so the menu shows saved
            // progress, e.g. (3/5).
            m_DescriptionComplement = "(" + m_BoostGained + "/" + m_BoostToGain + ")";
            return base.DescriptionComplement;
        }
    }

    override public string InGameDescription
    {
        get
        {
            // Reads the live counter instead of the stored best, capped at the target: a count of
            // 7 against a target of 5 shows 5/5.
            m_InGameDescription = Mathf.Min( GetBoost(), m_BoostToGain ) + "/" + m_BoostToGain;
            return base.InGameDescription;
        }
    }

    public override void Update()
    {
        base.Update();
        // Max then Min: with a stored 2, a live 4 and a target of 3, the field becomes 4 and then
        // 3.
        m_BoostGained = Mathf.Max( GetBoost(), m_BoostGained );
        m_BoostGained = Mathf.Min( m_BoostGained, m_BoostToGain );
    }

    int GetBoost()
    {
        switch ( m_TypeBoost )
        {
            case BaseBoost.BoostType.Speed: return Player.Instance.m_SpeedBoost;
            case BaseBoost.BoostType.Energy: return Player.Instance.m_EnergyBoost;
            case BaseBoost.BoostType.Aid: return Player.Instance.m_Aid;
        }
        // Any boost type not listed counts as 0.
        return 0;
    }

    static string GetLocalizedBoostName( BaseBoost.BoostType type )
    {
        switch ( type )
        {
            case BaseBoost.BoostType.Speed: return LanguageManager.Instance.GetTextValue( "SpeedBoost" );
            case BaseBoost.BoostType.Energy: return LanguageManager.Instance.GetTextValue( "EnergyBoost" );
            case BaseBoost.BoostType.Aid: return LanguageManager.Instance.GetTextValue( "AidBoost" );
        }
        return "None";
    }

    /// <summary>
    /// With space false, Speed gives SpeedBoost, used as the quest name; with the default, it gives
    /// Speed Boost, used in the title.
    /// </summary>
    static string GetBoostName(BaseBoost.BoostType type, bool space = true )
    {
        string s = string.Empty;
        if (space)
            s = " ";

        switch (type)
        {
            case BaseBoost.BoostType.Speed: return "Speed"+s+"Boost";
            case BaseBoost.BoostType.Energy: return "Energy" + s + "Boost";
            case BaseBoost.BoostType.Aid: return "Aid" + s + "Boost";
        }
        return "None";
    }

    protected override bool CheckIsCompleted()
    {
        return m_BoostGained >= m_BoostToGain;
    }
}

[System.Serializable]
public class BoostQuestData : Saver.QuestData
{
    public int m_BoostGained;

    public BoostQuestData( BoostQuest q) : base( q )
    {
        m_BoostGained = q.m_BoostGained;
    }

    /// <summary>
    /// Runs the base restore first, then copies the saved best; q must be a BoostQuest.
    /// </summary>
    public override void LoadQuest( Quest q )
    {
        base.LoadQuest( q );

        (q as BoostQuest).m_BoostGained = m_BoostGained;
    }
}
