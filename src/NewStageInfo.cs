/*
 * Shows the in-game status bar, refreshing speed, life and energy from Player.Instance every
 * frame. It stays hidden until Launch and registers with InputManager at menu priority. Escape
 * pauses the game through QuestGUI, and mouse presses that start inside the bar's screen area are
 * consumed until that same button is released, so they do not reach lower-priority listeners.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewStageInfo : BaseScript
{
    public static NewStageInfo Instance;

    public Text m_SpeedText;
    public Text m_LifeText;
    public Text m_EnergyText;
    public Text m_LifeBgText;
    public Text m_EnergyBgText;

    /// <summary>
    /// Screen rectangle in top-left-origin coordinates, from the top of the screen down to the
    /// bar's bottom anchor.
    /// </summary>
    private Rect RectArea = new Rect(0, 0, 0, 0);
    private float m_StartEnergy = 0;
    private float m_EndEnergy = 0;
    private float m_StartLife = 0;
    private float m_EndLife = 0;

    public Scrollbar m_LifeScrollBar;
    public Scrollbar m_EnergyScrollBar;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Toggles the bar's own image and every direct child together.
    /// </summary>
    void SetVisible(bool isVisible)
    {
        GetComponent<Image>().enabled = isVisible;
        for (int i = 0; i < transform.childCount; ++i)
            transform.GetChild(i).gameObject.SetActive(isVisible);
    }

    // CALLBACKS
    public void Launch()
    {
        SetVisible(true);
        GetComponent<Animator>().SetTrigger("Launch");
    }

    public void Dead()
    {
        GetComponent<Animator>().SetTrigger("Dead");
    }

    // MONO
    protected override void Init()
    {
        base.Init();
        SetVisible(false);
        InputManager.Instance.AddListener(this, InputManager.Priority.MENU);
        // Computed once: with anchorMin.y 0.85 on a 1000-pixel-high screen the area is 150 pixels
        // high; later screen size changes are not reflected.
        RectArea = new Rect(0, 0, Screen.width, (1 - GetComponent<Image>().rectTransform.anchorMin.y) * Screen.height);
    }

    protected override void Destroy()
    {
        base.Destroy();
        InputManager.Instance.RemoveListener(this);
    }

    // UPDATE
    void Update()
    {
        int speed = (int)Player.Instance.Speed;
        string text = speed.ToString();
        // Each value is compared before it is assigned, so unchanged texts and sizes are not
        // written every frame.
        if (m_SpeedText.text != text)
            m_SpeedText.text = text;
        // Energy as a percentage: 30 out of 120 gives 25.
        float energyPercent = Player.Instance.Spaceship.Energy / Player.Instance.Spaceship.m_MaxEnergy * 100;
        // Life as a fraction of the bonus-scaled maximum, with negative life clamped to 0: 50 /
        // (100 × 1.25) = 0.4.
        float lifePercent = Mathf.Max(0, Player.Instance.Spaceship.Life) / (Player.Instance.Spaceship.m_MaxLife * Player.Instance.Spaceship.LifeBonusPercent);
        if (m_LifeScrollBar.size != lifePercent)
            m_LifeScrollBar.size = lifePercent;
        if (m_EnergyScrollBar.size != (energyPercent / 100))
            m_EnergyScrollBar.size = (energyPercent / 100);
        text = Mathf.Ceil(Mathf.Max(0, Player.Instance.Spaceship.Life)) + "/" + Mathf.Ceil(Player.Instance.Spaceship.m_MaxLife * Player.Instance.Spaceship.LifeBonusPercent);
        if (m_LifeBgText.text != text)
            m_LifeBgText.text = m_LifeText.text = text;
        // The percentage is truncated, so 24.9 shows as "24%".
        text = (int)energyPercent + "%";
        if (m_EnergyBgText.text != text)
            m_EnergyBgText.text = m_EnergyText.text = text;
    }

    public void PauseGameLocal()
    {
        PauseGame();
    }

    /// <summary>
    /// Static so it can be called without an instance; it does nothing when there is no player,
    /// otherwise it stops time and shows the QuestGUI end screen.
    /// </summary>
    public static void PauseGame()
    {
        if (Player.Instance == null || Player.Instance.gameObject == null)
            return;
        GoogleUniversalAnalytics.Instance.sendEventHit("Game", "Pause");
        Time.timeScale = 0;
        Camera.main.GetComponent<QuestGUI>().enabled = true;
        Camera.main.GetComponent<QuestGUI>().ShowEndQuestGUI();
    }

    // EVENTS

    private bool m_IsClicked = false;
    private bool m_IsMouseLeft = false;

    #region Event
    /// <summary>
    /// Escape is consumed and pauses; a left or right press inside RectArea is consumed and the
    /// button is remembered.
    /// </summary>
    public override void OnEventBegin(ActionEvent action)
    {
        base.OnEventBegin(action);
        if (action.Action == InputManager.Action.ECHAP)
        {
            action.Invalidate();
            PauseGame();
            return;
        }
        if (action.Action != InputManager.Action.MOUSE_LEFT && action.Action != InputManager.Action.MOUSE_RIGHT)
            return;

        Vector2 point = Camera.main.WorldToScreenPoint(action.Position);
        // Flips y to a top-left origin to match RectArea.
        point.y = Screen.height - point.y;
        if (!RectArea.Contains(point))
            return;

        action.Invalidate();
        m_IsClicked = true;
        m_IsMouseLeft = action.Action == InputManager.Action.MOUSE_LEFT;
    }

    /// <summary>
    /// While a press is tracked, only events from the button that started it are consumed.
    /// </summary>
    public override void OnEventUpdate(ActionEvent action)
    {
        base.OnEventUpdate(action);
        if (!m_IsClicked)
            return;
        if ((action.Action == InputManager.Action.MOUSE_LEFT && m_IsMouseLeft) || (action.Action == InputManager.Action.MOUSE_RIGHT && !m_IsMouseLeft))
            action.Invalidate();
    }

    /// <summary>
    /// Releasing the tracked button ends the press so later events pass through again.
    /// </summary>
    public override void OnEventEnd(ActionEvent action)
    {
        base.OnEventEnd(action);
        if (!m_IsClicked)
            return;
        if ((action.Action == InputManager.Action.MOUSE_LEFT && m_IsMouseLeft) || (action.Action == InputManager.Action.MOUSE_RIGHT && !m_IsMouseLeft))
        {
            action.Invalidate();
            m_IsClicked = false;
        }
    }

    #endregion
}
