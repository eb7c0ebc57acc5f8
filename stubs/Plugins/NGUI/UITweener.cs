// Stand-in for the NGUI tween base: while enabled, plays once from start to end (or back) over duration.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;

    private float m_Factor;
    private float m_Direction = 1f;

    private void Update()
    {
        float step = duration > 0f ? Time.deltaTime / duration : 1f;
        m_Factor = Mathf.Max(0f, Mathf.Min(1f, m_Factor + m_Direction * step));
        OnUpdate(m_Factor);
        if (m_Factor == (m_Direction > 0f ? 1f : 0f))
        {
            enabled = false;
        }
    }

    // Rewinds to the start of the current direction.
    public void Reset()
    {
        m_Factor = m_Direction > 0f ? 0f : 1f;
        OnUpdate(m_Factor);
    }

    public void Play(bool forward)
    {
        m_Direction = forward ? 1f : -1f;
        enabled = true;
    }

    protected abstract void OnUpdate(float factor);
}
