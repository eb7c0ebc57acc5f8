/*
 * Defines a quest that asks for a distance to be covered on the battlefield within a time limit,
 * judged from BattleField's current distance and time since launch, and saves the best time
 * through DistTimeQuestData. Neither check decides anything until the distance is reached; after
 * that, the time in whole seconds decides completion or failure. m_BestTime starts at int.MaxValue
 * to mark that no time has been recorded, and GetBestTime shows that case as 0.
 */
using UnityEngine;
using SmartLocalization;

public class DistTimeQuest : Quest
{
    public int m_TimeToReach;
    public int m_DistToReach;
    public int m_BestTime;

    public DistTimeQuest( int reward, int distToReach, int timeToReach) : base( reward, "DistanceTime", "Dist/Time: "+distToReach+"("+timeToReach+"s)",LanguageManager.Instance.GetTextValue( "QuestDistTime" ).Replace( "@", distToReach.ToString() ).Replace( "#", timeToReach.ToString() ) )
    {
        m_DistToReach = distToReach;
        m_TimeToReach = timeToReach;
        m_BestTime = int.MaxValue;
    }

    string GetBestTime()
    {
        if (m_BestTime == int.MaxValue)
            return "0";

        return m_BestTime.ToString();
    }

    override public string DescriptionComplement
    {
        get
        {
            m_DescriptionComplement = "(" + GetBestTime() + "/" + m_TimeToReach + ")";
            return base.DescriptionComplement;
        }
    }

    override public string InGameDescription
    {
        get
        {
            // While the state is Valindating, the text is not rebuilt and keeps its last value.
            if (m_State != State.Valindating)
            {
                if ( CheckIsCompleted() || CheckIsFailed() )
                {
                    // Once the quest is decided, the distance shows as full and the time shows the
                    // stored best instead of the live clock.
                    m_InGameDescription = m_DistToReach + "/" + m_DistToReach + " km\n";
                    m_InGameDescription += GetBestTime() + "/" + m_TimeToReach + " sec";
                }
                else
                {
                    m_InGameDescription = (int)Mathf.Min(  BattleField.Instance.m_CurrentDist, m_DistToReach ) + "/" + m_DistToReach + " km\n";
                    m_InGameDescription += (int)BattleField.Instance.m_TimeSinceLaunch + "/" + m_TimeToReach + " sec";
                }
            }
            return base.InGameDescription;
        }
    }

    public override void Update()
    {
        base.Update();
    }

    protected override bool CheckIsFailed()
    {
        if (BattleField.Instance.m_CurrentDist < m_DistToReach)
            return false;

        return (int)BattleField.Instance.m_TimeSinceLaunch > m_TimeToReach;
    }

    protected override bool CheckIsCompleted()
    {
        if (BattleField.Instance.m_CurrentDist < m_DistToReach)
            return false;

        // Keeps the lowest time seen, then raises it to at least the limit: with a limit of 60, a
        // 45-second run stores 60 and a 70-second run stores 70.
        m_BestTime = Mathf.Min(m_BestTime, (int)BattleField.Instance.m_TimeSinceLaunch);
        m_BestTime = Mathf.Max( m_BestTime, m_TimeToReach);

        // The time is truncated to whole seconds, so 60.9 against a limit of 60 still counts as
        // completed.
        return (int)BattleField.Instance.m_TimeSinceLaunch <= m_TimeToReach;
    }
}

[System.Serializable]
public class DistTimeQuestData : Saver.QuestData
{
    public int m_BestTime;

    public DistTimeQuestData( DistTimeQuest q ) : base( q )
    {
        m_BestTime = q.m_BestTime;
    }

    public override void LoadQuest( Quest q )
    {
        base.LoadQuest( q );

        (q as DistTimeQuest).m_BestTime = m_BestTime;
    }
}
