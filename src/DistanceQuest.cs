/*
 * Defines a quest met when the battlefield's current distance reaches a target, keeping the best
 * distance seen as saved progress in DistanceQuestData. Completion reads the live distance
 * directly, while the stored best only feeds the menu text and the save.
 */
using UnityEngine;
using SmartLocalization;

public class DistanceQuest : Quest
{
    public int m_DistToReach;
    public int m_BestDist;

    public DistanceQuest( int reward, int distToReach) : base( reward, "Distance", "Distance: "+distToReach, LanguageManager.Instance.GetTextValue( "QuestDist" ).Replace( "@", distToReach.ToString() ) )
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
        // The distance is truncated to an int before comparing; the best only rises and is capped
        // at the target, e.g. 812.7 with a target of 500 stores 500.
        m_BestDist = Mathf.Max( m_BestDist, (int)BattleField.Instance.m_CurrentDist );
        m_BestDist = Mathf.Min( m_BestDist, m_DistToReach );
    }

    protected override bool CheckIsCompleted()
    {
        return BattleField.Instance.m_CurrentDist >= m_DistToReach;
    }
}

[System.Serializable]
public class DistanceQuestData : Saver.QuestData
{
    public int m_BestDist;

    public DistanceQuestData(DistanceQuest q) : base( q )
    {
        m_BestDist = q.m_BestDist;
    }

    public override void LoadQuest( Quest q )
    {
        base.LoadQuest( q );

        (q as DistanceQuest).m_BestDist = m_BestDist;
    }
}
