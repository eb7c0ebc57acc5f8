using UnityEngine;

public class BaseScript : MonoBehaviour, IEventListener
{
    protected bool m_IsShuttingDown;

    bool m_IsDestroyed;

    void Start()
    {
        Init();
    }

    void OnDestroy()
    {
        // A pending LoadLevel.Load means the scene is being unloaded.
        m_IsShuttingDown |= LoadLevel.m_IsNeedToLoad;
        DestroyOnce();
    }

    void OnApplicationQuit()
    {
        m_IsShuttingDown = true;
    }

    protected virtual void Init()
    {
    }

    protected virtual void Destroy()
    {
    }

    // Pool runs Init again on a recycled object, and Destroy when it takes the object back.
    internal void InitAgain()
    {
        m_IsDestroyed = false;
        Init();
    }

    internal void DestroyOnce()
    {
        if (m_IsDestroyed)
            return;
        m_IsDestroyed = true;
        Destroy();
    }

    public virtual void OnEvent(BaseEvent action)
    {
    }

    public virtual void OnEventBegin(ActionEvent action)
    {
    }

    public virtual void OnEventUpdate(ActionEvent action)
    {
    }

    public virtual void OnEventEnd(ActionEvent action)
    {
    }

    // On screen now.
    protected bool IsVisible()
    {
        Vector3 pos = Camera.main.WorldToScreenPoint(transform.position);
        return pos.x >= 0 && pos.x <= Screen.width && pos.y >= 0 && pos.y <= Screen.height;
    }

    // Within the width of the view, the field the ships fight in; never while shutting down.
    protected bool IsInBattlefield()
    {
        if (m_IsShuttingDown)
            return false;
        float x = Camera.main.WorldToScreenPoint(transform.position).x;
        return x >= 0 && x <= Screen.width;
    }
}
