/*
 * Defines a quest met once the player's kill count reaches a target, with EnemyKilledQuestData
 * saving the stored progress. Update keeps m_EnemyKilled as the highest kill count seen, capped at
 * the target, and completion checks that stored value, so a reset of the player's count does not
 * undo progress.
 */
using UnityEngine;
using SmartLocalization;

public class EnemyKilledQuest : Quest
{
    public int m_EnemyToKill;
    public int m_EnemyKilled;

    public EnemyKilledQuest( int reward, int enemyToKill ) : base( reward, "EnemyKilled", "Enemies killed: "+enemyToKill , LanguageManager.Instance.GetTextValue( "QuestKills" ).Replace( "@", enemyToKill.ToString() ) )
    {
        m_EnemyToKill = enemyToKill;
    }

    override public string DescriptionComplement
    {
        get
        {
            m_DescriptionComplement = "(" + m_EnemyKilled + "/" + m_EnemyToKill + ")";
            return base.DescriptionComplement;
        }
    }

    override public string InGameDescription
    {
        get
        {
            // Shows the live count capped at the target, which can be lower than the stored best
            // after the player's count resets.
            m_InGameDescription = Mathf.Min(Player.Instance.m_EnemyKilled, m_EnemyToKill) + "/" + m_EnemyToKill;
            return base.InGameDescription;
        }
    }

    public override void Update()
    {
        base.Update();
        m_EnemyKilled = Mathf.Max(Player.Instance.m_EnemyKilled, m_EnemyKilled);
        m_EnemyKilled = Mathf.Min(m_EnemyKilled, m_EnemyToKill);
    }

    protected override bool CheckIsCompleted()
    {
        return m_EnemyKilled >= m_EnemyToKill;
    }
}

[System.Serializable]
public class EnemyKilledQuestData : Saver.QuestData
{
    public int m_EnemyKilled;

    public EnemyKilledQuestData(EnemyKilledQuest q) : base( q )
    {
        m_EnemyKilled = q.m_EnemyKilled;
    }

    public override void LoadQuest( Quest q )
    {
        base.LoadQuest( q );

        (q as EnemyKilledQuest).m_EnemyKilled = m_EnemyKilled;
    }
}
