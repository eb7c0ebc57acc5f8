/*
 * Removes its object m_Time seconds after Init, either by a scheduled Destroy or, when
 * m_IsPoolDestroy is set, by counting fixed steps and returning it to the pool. Init also restarts
 * each UITweener on the object.
 */
using UnityEngine;

public class Destoy : BaseScript
{
    public float m_Time = 0;

    public bool m_IsPoolDestroy = false;
    float m_TimeElapsed = 0;

    protected override void Init()
    {
        base.Init();
        if (!m_IsPoolDestroy)
        {
            UnityEngine.Object.Destroy(base.gameObject, m_Time);
        }

        m_TimeElapsed = 0;
        UITweener[] weeners = GetComponents<UITweener>();
        foreach (UITweener script in weeners)
        {
            script.Reset();
            script.enabled = true;
        }
    }

    void FixedUpdate()
    {
        if (m_IsPoolDestroy)
        {
            m_TimeElapsed += Time.fixedDeltaTime;

            if (m_TimeElapsed >= m_Time)
            {
                Pool.DestroyToPool(gameObject);
            }
        }
    }
}
