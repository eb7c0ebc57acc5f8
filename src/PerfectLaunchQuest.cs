/*
 * Defines a quest that counts perfect launches and fails once the battlefield leaves the WAIT
 * state before the target is met, saving the count in PerfectLaunchQuestData. Update adds the
 * increase in Player.m_PerfectLaunch since the previous call and caps the result at the target.
 */
using UnityEngine;
using SmartLocalization;

public class PerfectLaunchQuest : Quest
{
    public int m_PerfectLaunchToDo;
    public int m_PerfectLaunched;
    /// <summary>
    /// Player value seen on the previous Update, used to work out the increase; it is not saved.
    /// </summary>
    public int m_LastPerfectLaunched;

    public PerfectLaunchQuest( int reward, int perfectLaunchToDo ) : base( reward, "PerfectLaunch", "Perfect Launch: " + perfectLaunchToDo, LanguageManager.Instance.GetTextValue( "QuestPerfectLaunch" ).Replace("@", perfectLaunchToDo.ToString() ) )
    {
        m_PerfectLaunchToDo = perfectLaunchToDo;
    }

    override public string DescriptionComplement
    {
        get
        {
            m_DescriptionComplement = "(" + m_PerfectLaunched + "/" + m_PerfectLaunchToDo + ")";
            return base.DescriptionComplement;
        }
    }

    override public string InGameDescription
    {
        get
        {
            m_InGameDescription = m_PerfectLaunched + "/" + m_PerfectLaunchToDo;
            return base.InGameDescription;
        }
    }

    public override void Update()
    {
        base.Update();

        // Outside WAIT with no perfect launch recorded, both counters restart at 0, so the step
        // below adds nothing.
        if ( BattleField.Instance.CurrentState != BattleField.State.WAIT && Player.Instance.m_PerfectLaunch == 0)
        {
            m_PerfectLaunched = 0;
            m_LastPerfectLaunched = 0;
        }

        // With a last-seen value of 1 and a player value of 3, 2 is added.
        m_PerfectLaunched += Player.Instance.m_PerfectLaunch - m_LastPerfectLaunched;
        m_LastPerfectLaunched = Player.Instance.m_PerfectLaunch;
        m_PerfectLaunched = Mathf.Min( m_PerfectLaunched, m_PerfectLaunchToDo );

    }

    protected override bool CheckIsCompleted()
    {
        return m_PerfectLaunched >= m_PerfectLaunchToDo;
    }
    protected override bool CheckIsFailed()
    {
        // Leaving WAIT short of the target fails the quest, e.g. at 2 of 3 when the state changes.
        return BattleField.Instance.CurrentState != BattleField.State.WAIT && !CheckIsCompleted();
    }
}

[System.Serializable]
public class PerfectLaunchQuestData : Saver.QuestData
{
    public int m_PerfectLaunched;

    public PerfectLaunchQuestData( PerfectLaunchQuest q ) : base( q )
    {
        m_PerfectLaunched = q.m_PerfectLaunched;
    }

    public override void LoadQuest( Quest q )
    {
        base.LoadQuest( q );

        (q as PerfectLaunchQuest).m_PerfectLaunched = m_PerfectLaunched;
    }
}
