/*
 * Tracks progress toward a combo-boost target by adding up increases in Player.m_BestComboBoost
 * across Update calls, and saves that progress through ComboBoostQuestData. Update adds the
 * difference between the player's current best and the value seen on the previous call, so
 * progress loaded from a save keeps growing rather than being replaced.
 */
using UnityEngine;
using SmartLocalization;

public class ComboBoostQuest : Quest
{
    public int m_ComboBoostToReach;
    public int m_BestComboBoostReached;
    /// <summary>
    /// Player value seen on the previous Update; it is not saved, so it starts at 0 after loading
    /// and the first Update adds the player's whole current best.
    /// </summary>
    public int m_LastBestComboBoostReached;

    public ComboBoostQuest( int reward, int ComboBoostToReach ) : base( reward, "ComboBoost", "Combo Boost: " + ComboBoostToReach, LanguageManager.Instance.GetTextValue( "QuestComboBoost" ).Replace("@", ComboBoostToReach.ToString() ) )
    {
        m_ComboBoostToReach = ComboBoostToReach;
        LanguageManager.Instance.GetTextValue( "SpeedBoost" );
    }

    override public string DescriptionComplement
    {
        get
        {
            m_DescriptionComplement = "(" + m_BestComboBoostReached + "/" + m_ComboBoostToReach + ")";
            return base.DescriptionComplement;
        }
    }

    override public string InGameDescription
    {
        get
        {
            m_InGameDescription = m_BestComboBoostReached + "/" + m_ComboBoostToReach;
            return base.InGameDescription;
        }
    }

    public override void Update()
    {
        base.Update();
        // With a last-seen value of 2 and a player best of 5, 3 is added; if the player value
        // falls, the difference is negative and progress goes down before the cap below.
        m_BestComboBoostReached += Player.Instance.m_BestComboBoost - m_LastBestComboBoostReached;
        m_LastBestComboBoostReached = Player.Instance.m_BestComboBoost;
        m_BestComboBoostReached = Mathf.Min( m_BestComboBoostReached, m_ComboBoostToReach );
    }

    protected override bool CheckIsCompleted()
    {
        return m_BestComboBoostReached >= m_ComboBoostToReach;
    }
}

[System.Serializable]
public class ComboBoostQuestData : Saver.QuestData
{
    public int m_ComboBoostReached;

    public ComboBoostQuestData( ComboBoostQuest q ) : base( q )
    {
        m_ComboBoostReached = q.m_BestComboBoostReached;
    }

    public override void LoadQuest( Quest q )
    {
        base.LoadQuest( q );

        (q as ComboBoostQuest).m_BestComboBoostReached = m_ComboBoostReached;
    }
}
