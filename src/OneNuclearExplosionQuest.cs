/*
 * Defines a quest met once the player's best kill count from a single nuclear explosion reaches a
 * target, saved through OneNuclearExplosionQuestData. It reads m_BestEnemyKilledByNuclearExplosion
 * instead of a running total, and shares the NuclearExplosion name and title pattern with the
 * total-kill quest, differing in its localized text key.
 */
using UnityEngine;
using SmartLocalization;

public class OneNuclearExplosionQuest : Quest
{
    public int m_EnemyToKill;
    public int m_EnemyKilled;

    public OneNuclearExplosionQuest( int reward, int enemyToKill ) : base( reward, "NuclearExplosion", "Nuclear Explosion: " + enemyToKill, LanguageManager.Instance.GetTextValue( "QuestOneNuclearKills" ).Replace( "@", enemyToKill.ToString() ) )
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
            // Shows the live value without a cap: a best of 7 against a target of 4 shows 7/4.
            m_InGameDescription = Player.Instance.m_BestEnemyKilledByNuclearExplosion + "/" + m_EnemyToKill;
            return base.InGameDescription;
        }
    }

    public override void Update()
    {
        base.Update();
        // Stored progress rises to the player's best and stops at the target.
        m_EnemyKilled = Mathf.Max( Player.Instance.m_BestEnemyKilledByNuclearExplosion, m_EnemyKilled );
        m_EnemyKilled = Mathf.Min( m_EnemyKilled, m_EnemyToKill );
    }

    protected override bool CheckIsCompleted()
    {
        return m_EnemyKilled >= m_EnemyToKill;
    }
}

[System.Serializable]
public class OneNuclearExplosionQuestData : Saver.QuestData
{
    public int m_EnemyKilled;

    public OneNuclearExplosionQuestData( OneNuclearExplosionQuest q ) : base( q )
    {
        m_EnemyKilled = q.m_EnemyKilled;
    }

    public override void LoadQuest( Quest q )
    {
        base.LoadQuest( q );

        (q as OneNuclearExplosionQuest).m_EnemyKilled = m_EnemyKilled;
    }
}
