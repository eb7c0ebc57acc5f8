/*
 * Drives the ultimate-ability button: once Launch has been called, it becomes visible as soon as
 * the battlefield allows ultimates and the spaceship's energy is full. Showing it plays an
 * animation and a sound, and pressing it hides it and fires the spaceship's ultimate. Presses go
 * through InputManager at game priority against a screen rectangle derived from the image. A left
 * or right press that starts on that rectangle is consumed, and the ultimate fires only when the
 * same button is released still inside it.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewUtimateButton : BaseScript
{
    public static NewUtimateButton Instance;

    Button m_Button;
    Image m_Image;

    /// <summary>
    /// Stays false until Launch, which keeps Update from ever showing the button.
    /// </summary>
    bool m_IsLaunched = false;

    void Awake()
    {
        Instance = this;
    }

    protected override void Init()
    {
        base.Init();
        m_Button = GetComponent<Button>();
        m_Image = GetComponent<Image>();
        m_Button.enabled = false;
        SetVisible(false);
        InputManager.Instance.AddListener(this, InputManager.Priority.GAME);
    }
    protected override void Destroy()
    {
        base.Destroy();
        SetVisible(false);
        InputManager.Instance.RemoveListener(this);
    }

    //------------------------------
    #region PRIVATE METHODS

    void SetVisible(bool isVisible)
    {
        // The image's enabled state doubles as the visible flag that Update checks.
        m_Image.enabled = isVisible;
        m_Button.transform.GetChild(0).gameObject.SetActive(isVisible);
        m_Button.animator.enabled = isVisible;
        if (isVisible)
        {
            // Each time the button becomes visible, its ready animation and activation sound play.
            m_Button.animator.SetTrigger("UltimateReady");
            SoundManager.PlaySound("Sounds/UltimeActivated");
        }
    }

    #endregion

    //------------------------------
    #region

    public void Launch()
    {
        // Visibility is still checked every frame in Update after this.
        m_IsLaunched = true;
    }

    public void Dead()
    {
        // Destroys the button's whole GameObject.
        Destroy(gameObject);
    }

    #endregion

    //------------------------------
    #region UPDATE

    void Update()
    {
        // Skips work while the button is already shown or before Launch, so it is shown at most
        // once for each time it is hidden.
        if (m_Image.enabled == true || !m_IsLaunched)
            return;

        if (!IsActive())
            return;
        SetVisible(true);
    }

    #endregion

    //------------------------------
    #region CALLBACKS

    public void UltimateButton()
    {
        // Hides the button first, so Update shows it again only once IsActive is true again.
        SetVisible(false);
        GoogleUniversalAnalytics.Instance.sendEventHit("Game", "Ultimate");
        Player.Instance.Spaceship.Ultimate();
        SoundManager.PlaySound("Sounds/click1");
    }

    #endregion

    //------------------------------
    #region
    bool IsActive()
    {
        // Both conditions are needed: ultimates allowed on the battlefield and energy at or above
        // its maximum.
        if (BattleField.Instance.m_IsUltimateActive == false || Player.Instance.Spaceship.Energy < Player.Instance.Spaceship.m_MaxEnergy)
            return false;
        return true;
    }

    Rect GetButtonRect()
    {
        Rect rectButton = m_Image.rectTransform.rect;
        // Moves the rect's local origin to the top centre of the screen, lowered by half the
        // image's height.
        rectButton.position += (Vector2)Camera.main.ViewportToScreenPoint(new Vector3(0.5f, 1, 0)) - new Vector2(0, m_Image.rectTransform.rect.height / 2);
        return rectButton;
    }
    #endregion

    // EVENTS
    #region Event

    private bool m_IsClickingButton = false;
    private bool m_IsOnButton = false;
    private bool m_IsSecondFinger = false;

    public override void OnEventBegin(ActionEvent action)
    {
        base.OnEventBegin(action);

        // While the ultimate is not available, presses are not consumed and reach other listeners.
        if (!IsActive())
            return;

        if (action.Action != InputManager.Action.MOUSE_LEFT && action.Action != InputManager.Action.MOUSE_RIGHT)
            return;

        Vector3 point = Camera.main.WorldToScreenPoint(action.Position);
        point.y = Screen.height - point.y;
        if (!GetButtonRect().Contains(point))
            return;

        action.Invalidate();
        m_IsClickingButton = true;
        // A right-button press is treated as a second finger, so later events are matched by
        // button.
        m_IsSecondFinger = action.Action == InputManager.Action.MOUSE_RIGHT;
    }

    public override void OnEventUpdate(ActionEvent action)
    {
        base.OnEventUpdate(action);
        // Ignores updates until a press is tracked and from any button other than the one that
        // started it.
        if (!m_IsClickingButton || ((action.Action != InputManager.Action.MOUSE_LEFT || m_IsSecondFinger) && (action.Action != InputManager.Action.MOUSE_RIGHT || !m_IsSecondFinger)))
            return;

        action.Invalidate();

        Vector3 point = Camera.main.WorldToScreenPoint(action.Position);
        point.y = Screen.height - point.y;

        m_IsOnButton = GetButtonRect().Contains(point);
    }

    public override void OnEventEnd(ActionEvent action)
    {
        base.OnEventEnd(action);
        // Matches the release by the button that started the press, then ends tracking whether or
        // not it fires.
        if (!m_IsClickingButton || ((action.Action != InputManager.Action.MOUSE_LEFT || m_IsSecondFinger) && (action.Action != InputManager.Action.MOUSE_RIGHT || !m_IsSecondFinger)))
            return;
        action.Invalidate();
        m_IsClickingButton = false;
        m_IsOnButton = false;
        Vector3 point = Camera.main.WorldToScreenPoint(action.Position);
        point.y = Screen.height - point.y;
        // A release outside the rectangle cancels without firing the ultimate.
        if (!GetButtonRect().Contains(point))
            return;
        UltimateButton();
    }
    #endregion
}
