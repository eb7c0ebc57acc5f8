/*
 * Defines a quest met once the player's crystal count of a chosen type reaches a target, with
 * CrystalQuestData saving and restoring the stored progress. Update keeps m_CrystalGained as a
 * running maximum of the live count, capped at the target, and both completion and the menu text
 * use that stored value. The in-game text reads the live count instead.
 */
using UnityEngine;
using SmartLocalization;

public class CrystalQuest : Quest
{
    public int m_CrystalToGain;
    public int m_CrystalGained;
    public Crystal.CrystalType m_TypeCrystal;

    public CrystalQuest( int reward, int crystalToGain, Crystal.CrystalType type ) : base( reward, GetNameCrystal( type, false ), GetNameCrystal( type ) + ": " + crystalToGain,  LanguageManager.Instance.GetTextValue("QuestCrystal").Replace("@", crystalToGain.ToString() ) )
    {
        m_CrystalToGain = crystalToGain;
        m_TypeCrystal = type;
    }

    override public string DescriptionComplement
    {
        get
        {
            m_DescriptionComplement = "(" + m_CrystalGained + "/" + m_CrystalToGain + ")";
            return base.DescriptionComplement;
        }
    }

    override public string InGameDescription
    {
        get
        {
            // Live count capped at the target: 12 against a target of 10 shows 10/10.
            m_InGameDescription = Mathf.Min(GetCrystal(), m_CrystalToGain ) + "/" + m_CrystalToGain;
            return base.InGameDescription;
        }
    }

    public override void Update()
    {
        base.Update();
        // The value only rises and is then capped, so a lower live count later leaves saved
        // progress in place.
        m_CrystalGained = Mathf.Max( GetCrystal(), m_CrystalGained );
        m_CrystalGained = Mathf.Min( m_CrystalGained, m_CrystalToGain);
    }

    int GetCrystal()
    {
        switch ( m_TypeCrystal )
        {
            // Only GOLD is mapped to a player counter; every other type reads as 0 here.
            case Crystal.CrystalType.GOLD: return Player.Instance.m_GoldCrystal;
        }
        return 0;
    }

    /// <summary>
    /// Names come from a fixed switch; the space flag picks between GoldCrystal for the quest name
    /// and Gold Crystal for the title.
    /// </summary>
    static string GetNameCrystal(Crystal.CrystalType type, bool space = true)
    {
        string s = string.Empty;
        if (space)
            s = " ";

        switch ( type )
        {
            case Crystal.CrystalType.BLUE: return "Blue" + s + "Crystal";
            case Crystal.CrystalType.RED: return "Red" + s + "Crystal";
            case Crystal.CrystalType.GOLD: return "Gold" + s + "Crystal";
        }
        return "None";
    }

    protected override bool CheckIsCompleted()
    {
        return m_CrystalGained >= m_CrystalToGain;
    }
}

[System.Serializable]
public class CrystalQuestData : Saver.QuestData
{
    public int m_CrystalGained;

    public CrystalQuestData( CrystalQuest q ) : base( q )
    {
        m_CrystalGained = q.m_CrystalGained;
    }

    public override void LoadQuest( Quest q )
    {
        base.LoadQuest( q );

        (q as CrystalQuest).m_CrystalGained = m_CrystalGained;
    }
}
