/*
 * Eases the main orthographic camera's zoom toward m_TargetZoom every frame and scales its size by
 * the screen's height-to-width ratio. On a Launch trigger event it sets the zoom target back to 1
 * and starts three launch sequences one second later.
 */
using UnityEngine;
using System.Collections;

public class SmoothZoom : BaseScript
{
    public float m_StartZoom = 1;
    public float m_TargetZoom = 1;
    public float m_TimeZoom = 1;
    public float m_CurrentZoom = 1;

    public bool m_IsRatio43Available = true;

    float m_Velocity;

    void Awake()
    {
        m_CurrentZoom = m_StartZoom;
        UpdateCam();
    }

    protected override void Init()
    {
        base.Init();

        if (InputManager.Instance)
        {
            InputManager.Instance.AddListener(this, InputManager.Priority.GAME);
        }
    }

    protected override void Destroy()
    {
        base.Destroy();

        InputManager.Instance.RemoveListener(this);
    }

    void Update()
    {
        UpdateCam();
    }

    private void UpdateCam ()
    {
        m_CurrentZoom = Mathf.SmoothDamp(m_CurrentZoom, m_TargetZoom, ref m_Velocity, m_TimeZoom);
        // Here 4/3 std ratio for ios device = 1.3333334
        float savatedRatio = 1.3333334f;
        float myRatio = (float)(Screen.height) / (float)(Screen.width);
        float deltaRatio = myRatio / savatedRatio;

        // Example at zoom 1: 1536x2048 gives ratio 1.333 and deltaRatio 1, which is under 1.4, so
        // size is 10.24*1.3 = 13.312. 1080x1920 gives ratio 1.778, deltaRatio 1.333 and size about
        // 13.65.
        if (m_IsRatio43Available && myRatio < 1.4f)
            Camera.main.orthographicSize = 10.24f / m_CurrentZoom * deltaRatio * 1.3f;

        else
            Camera.main.orthographicSize = 10.24f / m_CurrentZoom * deltaRatio;

    }

    public override void OnEvent(BaseEvent action)
    {
        base.OnEvent(action);

        TriggerEvent te = action as TriggerEvent;
        if (te == null)
        {
            return;
        }
            
        if (te.Event != "Launch")
        {
            return;
        }

        StartCoroutine(Wait());
    }

    /// <summary>
    /// Sets the target without waiting for the zoom to settle. After one second the three launches
    /// run in this order.
    /// </summary>
    IEnumerator Wait ()
    {
        m_TargetZoom = 1;
        yield return new WaitForSeconds(1);
        
        DistBattleField.Instance.Launch();
        NewUtimateButton.Instance.Launch();
        NewStageInfo.Instance.Launch();
    }
}
