/*
 * Speed pickup with a combo counter shared through static fields. Pickups within 2 seconds of the
 * previous one raise m_CombotBoost, up to 5; otherwise it resets to 0. Each pickup adds
 * m_SpeedBoost plus the combo to the player's MultiplierSpeed, plays a sound for the combo level
 * and shows a pooled combo digit. It then multiplies its score by the combo plus one before
 * awarding it.
 */
using UnityEngine;

public class SpeedBoost : BaseBoost
{
    //private static fields
    static public float m_LastSpeedBoost = 0.0f;
    static public float m_CombotBoost = 0.0f;
    static private GameObject m_Prefab = null;
    /// <summary>
    /// Digit sprites 0 to 9 are loaded once by the first Init. Lookups use combo + 1, so only
    /// indices 1 to 6 are read.
    /// </summary>
    static private Sprite[] m_Sprites = new Sprite[10];

    //public fields
    public float m_SpeedBoost = 1f;

    //private methods
    protected override void Init()
    {
        base.Init();

        if (m_Prefab == null)
        {
            m_Prefab = Resources.Load<GameObject>("Prefabs/GUI/Combo");

            for (int i = 0; i < 10; ++i)
            {
                m_Sprites[i] = Resources.Load<Sprite>("Sprites/GUI/Numbers/" + i.ToString());
            }
        }
    }
    void OnTriggerEnter2D(Collider2D collider)
    {
        Player player = collider.GetComponent<Player>();
        if (!player)
            return;

        // Uses realtimeSinceStartup, which ignores time scale. For example, with the previous
        // pickup at 10.0 s, a pickup at 11.5 s with combo 2 gives 3, while one at 12.5 s resets to
        // 0.
        if (Time.realtimeSinceStartup - m_LastSpeedBoost < 2f)
        {
            if (m_CombotBoost < 5)
            {
                m_CombotBoost++;
                if (Player.Instance.m_BestComboBoost < m_CombotBoost)
                {
                    // Stores the combo plus one, so combo 2 records 3.
                    Player.Instance.m_BestComboBoost = (int)m_CombotBoost + 1;
                }
            }
        }
        else
        {
            m_CombotBoost = 0;
        }

        CreateSpeedSound();

        // For example, m_SpeedBoost 1 with combo 3 adds 4 to MultiplierSpeed.
        player.MultiplierSpeed += m_SpeedBoost + m_CombotBoost;
        player.GetComponent<Spaceship>().AddBoost();
        Destroy(gameObject);

        Player.Instance.m_SpeedBoost++;
        // Stamped after the combo check, so the next pickup measures its 2-second window from this
        // one.
        m_LastSpeedBoost = Time.realtimeSinceStartup;

        //Show Combo Number
        GameObject lp_combot = Pool.Load("Prefabs/GUI/Combo");
        lp_combot.transform.position = transform.position + Vector3.up - Vector3.right * 0.5f;
        SpriteRenderer l_sprite = lp_combot.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>();
        // Combo 0 shows the digit 1 and combo 5 shows 6.
        l_sprite.sprite = m_Sprites[(int)m_CombotBoost + 1];

        Pool.Init(lp_combot);

        //Multiply score on Combot
        m_Score *= (int)m_CombotBoost + 1;
        OnBaseTriggerEnter();

        GoogleUniversalAnalytics.Instance.sendEventHit("Game", "SpeedBoost", "Combo", (int)m_CombotBoost);
    }
    private void CreateSpeedSound()
    {
        // Combo + 1 selects speed_01 through speed_06 at volume 0.75, layered with PrevSpeed at
        // 0.5.
        SoundManager.PlaySound("Sounds/Speed/speed_0" + ((int)(m_CombotBoost + 1)).ToString(), 0.75f);
        SoundManager.PlaySound("Sounds/Speed/PrevSpeed", 0.5f);
    }
}
