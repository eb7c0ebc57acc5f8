/*
 * Defines a quest that asks the player to reach a distance while the spaceship carries no more
 * than two Gun components, and saves the best distance through NoGunsQuestData. Completion reads
 * the live battlefield distance, and failure inspects the ship's Gun children each time
 * CheckIsFailed is called.
 */
using UnityEngine;
using SmartLocalization;

public class NoGunsQuest : Quest
{
    public int m_DistToReach;
    public int m_BestDist;

    public NoGunsQuest( int reward, int distToReach ) : base( reward, "NoGuns", "No Guns Distance: " + distToReach, LanguageManager.Instance.GetTextValue( "QuestNoGuns" ).Replace( "@", distToReach.ToString() ) )
    {
        m_DistToReach = distToReach;
    }

    override public string DescriptionComplement
    {
        get
        {
            m_DescriptionComplement = "(" + m_BestDist + "/" + m_DistToReach + ")";
            return base.DescriptionComplement;
        }
    }

    override public string InGameDescription
    {
        get
        {
            m_InGameDescription = (int)Mathf.Min( BattleField.Instance.m_CurrentDist, m_DistToReach ) + "/" + m_DistToReach;
            return base.InGameDescription;
        }
    }

    public override void Update()
    {
        base.Update();
        // Same rule as for the distance target: the truncated distance only raises the best, which
        // is capped at the target.
        m_BestDist = Mathf.Max( m_BestDist, (int)BattleField.Instance.m_CurrentDist );
        m_BestDist = Mathf.Min( m_BestDist, m_DistToReach );
    }

    protected override bool CheckIsCompleted()
    {
        return BattleField.Instance.m_CurrentDist >= m_DistToReach;
    }

    protected override bool CheckIsFailed()
    {
        // With no Player instance, the quest is not counted as failed.
        if ( Player.Instance == null )
            return false;

        // GetComponentsInChildren includes the ship object itself and skips inactive children by
        // default; three or more Gun components fail the quest.
        Gun[] guns = Player.Instance.Spaceship.GetComponentsInChildren<Gun>();
        if ( guns.Length > 2 )
            return true;

        return false;
    }
}

[System.Serializable]
public class NoGunsQuestData : Saver.QuestData
{
    public int m_BestDist;

    public NoGunsQuestData( NoGunsQuest q ) : base( q )
    {
        m_BestDist = q.m_BestDist;
    }

    public override void LoadQuest( Quest q )
    {
        base.LoadQuest( q );

        (q as NoGunsQuest).m_BestDist = m_BestDist;
    }
}
