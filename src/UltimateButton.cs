using UnityEngine;

public class UltimateButton : BaseScript
{
    /// The button texture.
    private Texture m_Texture = null;
    /// The gui skin.
    private GUISkin m_GUISkin = null;
    /// The button style.
    private GUIStyle m_ButtonStyle = null;
    /// The button pushed style.
    private GUIStyle m_ButtonPushedStyle = null;
    /// The rect button.
    private Rect m_RectButton = new Rect();
    /// The k_ time to change.
    private float k_TimeToChange = 0.75f;
    /// The m_ var.
    private float m_Var = 10.0f;
    /// The m_ var x.
    private float m_VarX = 0.0f;
    /// The m_ var y.
    private float m_VarY = 0.0f;
    /// The m_time to complete.
    private float m_TimeToComplete = 0.5f;
    /// The m_time.
    private float m_Time = 0.0f;

    /// The m_is grow.
    private bool m_IsGrow = false;
    /// The m_is apparing.
    private bool m_IsApparing = true;
    /// The m_is leaving.
    private bool m_IsLeaving = false;
    /// The m_is clicking button.
    private bool m_IsClickingButton = false;
    /// The m_is on button.
    private bool m_IsOnButton = false;
    /// The m_is second finger.
    private bool m_IsSecondFinger = false;

    /// Init this instance.
    protected override void Init()
    {
        base.Init();
        m_GUISkin = Resources.Load<GUISkin>("GUI Skins/BasicSkin");
        m_Texture = Resources.Load<Texture>("Sprites/GUI/EnergyButtonLogo");

        m_ButtonStyle = m_GUISkin.GetStyle("YellowButton");
        m_ButtonPushedStyle = new GUIStyle(m_GUISkin.GetStyle("YellowButton"));
        m_ButtonPushedStyle.normal = m_ButtonPushedStyle.active;
        m_RectButton.width = Screen.width;
        m_RectButton.height = 0.078125f * Screen.height;
        m_RectButton.x = Screen.width - m_RectButton.width;
        m_RectButton.y = Screen.height;

        InputManager.Instance.AddListener(this, InputManager.Priority.GAME);
    }

    /// Destroy this instance.
    protected override void Destroy()
    {
        base.Destroy();
        InputManager.Instance.RemoveListener(this);
    }

    /// Disepear this instance.
    public void Disepear()
    {
        m_IsLeaving = true;
        m_Time = 0.0f;
    }

    /// Update this instance.
    void Update()
    {
        //Ultimate is not Active so reset the animation
        if (!IsActive())
        {
            m_IsApparing = true;
            m_Time = 0.0f;
            return;
        }

        //Ultimate on Life Activation Sound
        if (m_Time == 0.0f && m_IsApparing)
        {
            SoundManager.PlaySound("Sounds/UltimeActivated",
                1.0f);
        }

        //Animation Showing or Apearing
        if (m_IsApparing || m_IsLeaving)
        {
            if (m_Time < m_TimeToComplete)
            {
                m_Time += Time.deltaTime;
                if (m_IsApparing)
                {
                    m_RectButton.y = Mathf.SmoothStep(-m_RectButton.height, Screen.height - m_RectButton.height,
                        m_Time / m_TimeToComplete);
                }
                else
                {
                    m_RectButton.y = Mathf.SmoothStep(Screen.height - m_RectButton.height, Screen.height,
                        m_Time / m_TimeToComplete);
                }
            }
            else
            {
                m_IsLeaving = false;
                m_IsApparing = false;
                m_Time = 0.0f;
            }
        }
        else
        {
            m_Time += Time.deltaTime;

            //Increment or Decrease Var
            if (m_Time >= k_TimeToChange)
            {
                m_Time -= k_TimeToChange;
                m_IsGrow = !m_IsGrow;
            }

            if (m_IsGrow)
            {
                m_VarX = Mathf.SmoothStep(0.0f, m_Var, m_Time / k_TimeToChange);
            }
            else
            {
                m_VarX = Mathf.SmoothStep(m_Var, 0.0f, m_Time / k_TimeToChange);
            }

            if (m_IsGrow)
            {
                m_VarY = Mathf.SmoothStep(m_Var, 0.0f, m_Time / k_TimeToChange);
            }
            else
            {
                m_VarY = Mathf.SmoothStep(0.0f, m_Var, m_Time / k_TimeToChange);
            }
        }


    }

    /// Raises the GU event.
    private void OnGUI()
    {
        //Ultimate is not Active so dont draw
        if (!IsActive())
        {
            return;
        }

        //Draw Button
        Rect rect = m_RectButton;
        rect.x = 0;
        rect.y = 0;

        GUI.matrix = Matrix4x4.TRS(new Vector3(m_RectButton.x + m_VarX * 0.5f, m_RectButton.y + m_VarY * 0.5f, 0.0f),
            Quaternion.identity,
            new Vector3(1.0f - m_VarX / m_RectButton.width, 1.0f - m_VarY / m_RectButton.height, 1.0f));
        GUI.Label(rect, m_Texture, !m_IsOnButton ? m_ButtonStyle : m_ButtonPushedStyle);
        GUI.matrix = Matrix4x4.identity;

    }

    /// Determines whether this instance is active.
    /// <returns><c>true</c> if this instance is active; otherwise, <c>false</c>.</returns>
    private bool IsActive()
    {
        return BattleField.Instance.m_IsUltimateActive &&
               Player.Instance.Spaceship.Energy >= Player.Instance.Spaceship.m_MaxEnergy;
    }

    /// Raises the event begin event.
    /// <param name="action">Action.</param>
    public override void OnEventBegin(ActionEvent action)
    {
        base.OnEventBegin(action);
        if (!IsActive())
        {
            return;
        }

        //Only with Left or Right event
        if (action.Action != InputManager.Action.MOUSE_LEFT &&
            action.Action != InputManager.Action.MOUSE_RIGHT)
        {
            return;
        }

        //On Button
        Vector3 pos = Camera.main.WorldToScreenPoint(action.Position);
        pos.y = Screen.height - pos.y;
        if (!m_RectButton.Contains(pos))
            return;

        //Start clicking the button
        action.Invalidate();
        m_IsClickingButton = true;
        m_IsSecondFinger = (action.Action == InputManager.Action.MOUSE_RIGHT);
    }

    /// Raises the event update event.
    /// <param name="action">Action.</param>
    public override void OnEventUpdate(ActionEvent action)
    {
        base.OnEventUpdate(action);
        //Only with Left or Right event
        if (!m_IsClickingButton ||
            (action.Action != InputManager.Action.MOUSE_LEFT || m_IsSecondFinger) &&
            (action.Action != InputManager.Action.MOUSE_RIGHT || !m_IsSecondFinger))
        {
            return;
        }

        //Over Button
        action.Invalidate();
        Vector3 pos = Camera.main.WorldToScreenPoint(action.Position);
        pos.y = Screen.height - pos.y;
        m_IsOnButton = m_RectButton.Contains(pos);
    }

    /// Raises the event end event.
    /// <param name="action">Action.</param>
    public override void OnEventEnd(ActionEvent action)
    {
        base.OnEventEnd(action);
        //Only with Left or Right event
        if (!m_IsClickingButton ||
            (action.Action != InputManager.Action.MOUSE_LEFT || m_IsSecondFinger) &&
            (action.Action != InputManager.Action.MOUSE_RIGHT || !m_IsSecondFinger))
        {
            return;
        }

        //Activate Ultimate
        action.Invalidate();
        m_IsClickingButton = false;
        m_IsOnButton = false;

        Vector3 pos = Camera.main.WorldToScreenPoint(action.Position);
        pos.y = Screen.height - pos.y;
        if (!m_RectButton.Contains(pos))
            return;

        GoogleUniversalAnalytics.Instance.sendEventHit("Game", "Ultimate", null, -1);
        Player.Instance.Spaceship.Ultimate();
        SoundManager.PlaySound("Sounds/click1",
            1.0f);
    }
}
