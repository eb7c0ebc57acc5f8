/*
 * Defines a quest met once the player's total of enemies killed by nuclear explosions reaches a
 * target, with NuclearExplosionQuestData saving the stored progress. Update keeps m_EnemyKilled as
 * the highest total seen, capped at the target, and completion tests that stored field.
 */
using UnityEngine;
using SmartLocalization;

public class NuclearExplosionQuest : Quest
{
    public int m_EnemyToKill;
    public int m_EnemyKilled;

    public NuclearExplosionQuest( int reward, int enemyToKill ) : base( reward, "NuclearExplosion", "Nuclear Explosion: " + enemyToKill, LanguageManager.Instance.GetTextValue( "QuestNuclearKills" ).Replace( "@", enemyToKill.ToString() ) )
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
            // Unlike the menu text, this shows the live total without a cap, so 8 against a target
            // of 5 reads 8/5.
            m_InGameDescription = Player.Instance.m_TotalEnemyKilledByNuclearExplosion  + "/" + m_EnemyToKill;
            return base.InGameDescription;
        }
    }

    public override void Update()
    {
        base.Update();
        // Max keeps saved progress when the live total is lower, and Min caps it at the target.
        m_EnemyKilled = Mathf.Max( Player.Instance.m_TotalEnemyKilledByNuclearExplosion, m_EnemyKilled );
        m_EnemyKilled = Mathf.Min( m_EnemyKilled, m_EnemyToKill );
    }

    protected override bool CheckIsCompleted()
    {
        return m_EnemyKilled >= m_EnemyToKill;
    }
}

[System.Serializable]
public class NuclearExplosionQuestData : Saver.QuestData
{
    public int m_EnemyKilled;

    public NuclearExplosionQuestData( NuclearExplosionQuest q ) : base( q )
    {
        m_EnemyKilled = q.m_EnemyKilled;
    }

    public override void LoadQuest( Quest q )
    {
        base.LoadQuest( q );

        (q as NuclearExplosionQuest).m_EnemyKilled = m_EnemyKilled;
    }
}
