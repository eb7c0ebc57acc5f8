/*
 * Draws the in-game top bar: a speed readout, a pause button, and the life and energy bars, each
 * bar with its icon. Init loads the skin and textures once and computes every rect from the screen
 * width and aspect ratio. OnGUI then sets GUI.matrix so that a layout RectArea.width units wide
 * fills the screen. Update slides RectArea.y in from above over m_TimeToComplete seconds, and
 * after Disepear it slides it back out the same way. As a MENU-priority input listener, the bar
 * turns Escape into a pause and consumes mouse presses that land on it.
 */
using UnityEngine;

public class StageInfo : BaseScript
{
	GUISkin m_GUISkin;
	Texture m_Texture;

	GUIStyle Style;
	GUIStyle AreaStyle;
	// StatusBar
	GUIStyle EmptyBarStyle;
	GUIStyle RedBarStyle;
    GUIStyle YellowBarStyle;
    GUIStyle TextBarStyle;
    GUIStyle TextBarShadowStyle;
    GUIStyle FontNumber;
    GUIStyle FontClassic;
	GUIStyle PauseButton;

	Rect RectArea;
	Rect RectLifeBar;
	Rect RectEnergyBar;
	Rect RectSpeed;
	Rect RectSpeedLogo;
	Rect RectPause;

	Texture m_TextureEnergyIcon;
	Rect RectEnergyLogo;

	Texture m_TextureLifeIcon;
	Rect RectLifeLogo;

	float m_TimeToComplete = 0.5f;

	float m_Time;

	bool m_IsComing = true;

	/// <summary>
	/// Records that a press began inside the bar and which button it was, so the update and end
	/// events of that same press are consumed too.
	/// </summary>
	bool m_IsClicked;
	bool m_IsMouseLeft;

	protected override void Init()
	{
		base.Init();

		m_GUISkin = Resources.Load<GUISkin>("GUI Skins/SpaceSkin");
		m_Texture = Resources.Load<Texture>("Sprites/GUI/icon_boost");
		m_TextureEnergyIcon = Resources.Load<Texture>("Sprites/GUI/energyIcon");
		m_TextureLifeIcon = Resources.Load<Texture>("Sprites/GUI/lifeIcon");

		Style = m_GUISkin.GetStyle("Label");
		AreaStyle = m_GUISkin.GetStyle("StageInfoBlock");
		EmptyBarStyle = m_GUISkin.GetStyle("EmptyBar");
		// These styles are copies made with the GUIStyle copy constructor, so changing them leaves
		// the skin's shared styles untouched.
		RedBarStyle = new GUIStyle(m_GUISkin.GetStyle("RedBar"));
        YellowBarStyle = new GUIStyle(m_GUISkin.GetStyle("YellowBar"));
		TextBarStyle = new GUIStyle(m_GUISkin.GetStyle("TextBar"));
        TextBarShadowStyle = new GUIStyle(m_GUISkin.GetStyle ("TextBarShadow"));
        FontNumber = new GUIStyle(m_GUISkin.GetStyle("FontNumber"));
        FontClassic = new GUIStyle (m_GUISkin.GetStyle("FontClassic"));
        PauseButton = m_GUISkin.GetStyle("PauseButton");

		// Width is chosen by screen-width band, with later checks overriding earlier ones. At 800
		// px, the >500 rule gives 635.5 and the >700 rule then gives 820*(820/800)=840.5, so OnGUI
		// scales by 800/840.5≈0.95.
		RectArea = new Rect(2, 2, Screen.width - 4, 80);
		RectArea.width = 620 * (620f/Screen.width);
		if(Screen.width < 400)
		{
			RectArea.width = 520 * (520f/Screen.width);
		}
		if(Screen.width > 500)
		{
			RectArea.width = 820 * (620f/Screen.width);
		}
		if(Screen.width > 700)
		{
			RectArea.width = 820 * (820f/Screen.width);
		}
		if(Screen.width > 1000)
		{
			RectArea.width = 1080 * (1080f/Screen.width);
		}
		if(Screen.width > 1200)
		{
			RectArea.width = 1200 * (1200f/Screen.width);
        }

        // Screens with a height/width ratio below 1.4 get a 1.3x wider virtual area, which shrinks
        // the drawn bar. For example, 768x1024 has a ratio of about 1.33.
        float ratioScreen = (float)Screen.height / Screen.width;
        if (ratioScreen < 1.4f)
        {
            RectArea.width *= 1.3f;
        }

		RectSpeed = new Rect(6, 10, 140, 60);

		// Z = Vie
        RectLifeBar = new Rect(160, 12, RectArea.width - 230 - 4, 25);
		// X = Energie
        RectEnergyBar = new Rect(160, 42, RectArea.width - 230 - 4, 25);

		// These rects replace the stacked ones above with side-by-side bars. For an area 1080
		// wide: life width = 1080-140-394 = 546, energy x = 160+546+20 = 726, energy width =
		// 1080-140-546-124 = 270.
		RectLifeBar = new Rect(160, 12, RectArea.width - RectSpeed.width - 390 - 4, 58);
		RectEnergyBar = new Rect(160 + RectLifeBar.width + 20, 12, RectArea.width - RectSpeed.width - RectLifeBar.width - 120 - 4, 58);

		// Icons are drawn at twice their texture size on each bar's left edge. The lines below
		// then shift each bar right and shorten it by the icon width plus 10, so icon and fill
		// don't overlap.
		RectLifeLogo = new Rect(RectLifeBar.x + 1, RectLifeBar.y + 15, m_TextureLifeIcon.width*2, m_TextureLifeIcon.height*2);
		RectEnergyLogo = new Rect(RectEnergyBar.x + 1, RectEnergyBar.y + 15, m_TextureEnergyIcon.width*2, m_TextureEnergyIcon.height*2);

		RectLifeBar.x += RectLifeLogo.width + 10;
		RectLifeBar.width -= RectLifeLogo.width + 10;
		RectEnergyBar.x += RectEnergyLogo.width + 10;
		RectEnergyBar.width -= RectEnergyLogo.width + 10;


		RectSpeedLogo = new Rect (RectSpeed.x + 8, RectSpeed.y + 17, 42, 24);

		// The pause button sits 15 units to the right of the energy bar's final right edge.
		RectPause = new Rect(RectEnergyBar.x + RectEnergyBar.width + 15, 15, 50, 50);

        // The bar starts fully above the screen. Update moves it down while m_IsComing is true.
        RectArea.y = -RectArea.height;

		InputManager.Instance.AddListener(this, InputManager.Priority.MENU);
	}

	protected override void Destroy ()
	{
		base.Destroy ();

		InputManager.Instance.RemoveListener(this);
	}

    /// <summary>
    /// If the application is backgrounded while a player ship exists, the game's pause is opened.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        // If Player is not null and not destroyed
        if (Player.Instance && Player.Instance.Spaceship && pause)
        {
            NewStageInfo.PauseGame();
        }
    }

    /// <summary>
    /// Restarting the timer with the direction flipped makes Update play the slide-out.
    /// </summary>
    public void Disepear()
    {
        m_Time = 0;
        m_IsComing = false;
    }

	void Update()
	{

        // Once m_Time reaches m_TimeToComplete the position stops changing, so the bar rests at
        // y=2 or fully hidden.
        if (m_Time < m_TimeToComplete)
        {
            m_Time += Time.deltaTime;

            if (m_IsComing)
            {
                RectArea.y = Mathf.SmoothStep(-RectArea.height, 2, m_Time / m_TimeToComplete);
            }
            else
            {
                RectArea.y = Mathf.SmoothStep(2, -RectArea.height, m_Time / m_TimeToComplete);
            }
        }

	}



	void OnGUI(){

		// The scale Screen.width/RectArea.width maps the virtual width onto the screen. The
		// translation cancels RectArea.x so the area starts at the screen's left edge.
		GUI.matrix = Matrix4x4.TRS(-new Vector3(RectArea.x * (Screen.width/RectArea.width), 0), Quaternion.identity, Vector3.one * (Screen.width/RectArea.width));

		// Depth 10 is set for this script's drawing and reset to 0 after it.
		GUI.depth = 10;

		GUILayout.BeginArea(RectArea, AreaStyle);

        // Speed
        Style.alignment = TextAnchor.MiddleRight;
		GUI.Label(RectSpeed, ((int)Player.Instance.Speed).ToString(), Style);
		// Style is the skin's own Label style rather than a copy, so its alignment is put back to
		// centre once the speed label is drawn.
		Style.alignment = TextAnchor.MiddleCenter;
		GUI.DrawTexture(RectSpeedLogo, m_Texture);

		GUILayout.BeginArea(RectPause);
		if(GUILayout.Button(GUIContent.none, PauseButton))
        {
            NewStageInfo.PauseGame();
		}


		GUILayout.EndArea();

		GUI.DrawTexture(RectLifeLogo, m_TextureLifeIcon);
		GUI.DrawTexture(RectEnergyLogo, m_TextureEnergyIcon);

		LifeBar();
		EnergyBar();

		GUILayout.EndArea();
		GUI.matrix = Matrix4x4.identity;
		GUI.depth = 0;
	}

	void LifeBar()
	{
		GUILayout.BeginArea(RectLifeBar, EmptyBarStyle);
		if(Player.Instance)
		{
            // The fill fraction is current life over the bonus-scaled maximum, multiplied into
            // pixels. Life 50, max 100, bonus 1 and a 400-wide bar give a 200-wide fill.
            float ratio = (Player.Instance.Spaceship.Life / (Player.Instance.Spaceship.m_MaxLife * Player.Instance.Spaceship.LifeBonusPercent));
			ratio = ratio * RectLifeBar.width;

			if(ratio > 0)
			{
				// A positive fill narrower than 18 is widened to 18 so a small value stays
				// visible. At zero or below, neither the fill nor the text is drawn.
				if(ratio < 18)
				{
					ratio = Mathf.Max(ratio,18);

				}
				GUILayout.BeginArea(new Rect(0, 0, ratio, RectLifeBar.height), RedBarStyle);
				GUILayout.EndArea();
                // Both numbers are rounded up, so a life of 49.2 out of 100 shows as "50/100".
                string text = Mathf.Ceil (Player.Instance.Spaceship.Life).ToString() + "/" + Mathf.Ceil(Player.Instance.Spaceship.m_MaxLife * Player.Instance.Spaceship.LifeBonusPercent).ToString();
                // The shadow text is drawn over the whole bar first, and the centred label is then
                // laid over it.
                GUI.Label(new Rect(0, 0, RectLifeBar.width, RectLifeBar.height), text, TextBarShadowStyle);
                GUILayout.BeginHorizontal ();
                GUILayout.FlexibleSpace();
                GUILayout.Label(text, TextBarStyle);
                GUILayout.FlexibleSpace ();
                GUILayout.EndHorizontal ();
			}
		}
		GUILayout.EndArea();
	}

	void EnergyBar()
	{
		GUILayout.BeginArea(RectEnergyBar, EmptyBarStyle);
		if(Player.Instance)
		{
            float ratio = Player.Instance.Spaceship.Energy / Player.Instance.Spaceship.m_MaxEnergy;

			ratio = ratio * RectEnergyBar.width;

			if(ratio > 0)
			{
				if(ratio < 18)
				{
					ratio = Mathf.Max(ratio,18);
				}
                GUILayout.BeginArea(new Rect(0, 0, ratio, RectEnergyBar.height), YellowBarStyle);
				GUILayout.EndArea();
                // The percentage is truncated, not rounded: an energy fraction of 0.456 shows
                // "45%".
                float nrj = Player.Instance.Spaceship.Energy / Player.Instance.Spaceship.m_MaxEnergy * 100;
                string text = (int)nrj + "%";
                GUI.Label(new Rect(0, 0, RectEnergyBar.width, RectEnergyBar.height), text, TextBarShadowStyle);
                GUILayout.BeginHorizontal ();
                GUILayout.FlexibleSpace();
                GUILayout.Label(text, TextBarStyle);
                GUILayout.FlexibleSpace ();
                GUILayout.EndHorizontal ();
			}
		}
		GUILayout.EndArea();
	}

	public override void OnEventBegin(ActionEvent action)
	{
		base.OnEventBegin (action);
        if (action.Action == InputManager.Action.ECHAP)
        {
            action.Invalidate();
            NewStageInfo.PauseGame();
        }
        if (action.Action == InputManager.Action.MOUSE_LEFT || action.Action == InputManager.Action.MOUSE_RIGHT)
		{
			// The event position is in world space. It is converted to screen space, and y is
			// flipped because GUI rects measure from the top.
			Vector2 mousePos = Camera.main.WorldToScreenPoint(action.Position);
			mousePos.y = Screen.height - mousePos.y;
			if(RectArea.Contains(mousePos))
	        {
				action.Invalidate();
				m_IsClicked = true;
				m_IsMouseLeft = action.Action == InputManager.Action.MOUSE_LEFT;
	        }

		}
	}
	public override void OnEventUpdate(ActionEvent action)
	{
		base.OnEventUpdate (action);
		if(m_IsClicked)
		{
			// Only the button that started the press is consumed. The other button's events pass
			// through.
			if(action.Action == InputManager.Action.MOUSE_LEFT && m_IsMouseLeft
			   || action.Action == InputManager.Action.MOUSE_RIGHT && !m_IsMouseLeft)
		   	{
				action.Invalidate();

		   	}
		}
	}
	public override void OnEventEnd(ActionEvent action)
	{
		base.OnEventEnd (action);
		if(m_IsClicked)
		{
			if(action.Action == InputManager.Action.MOUSE_LEFT && m_IsMouseLeft
			   || action.Action == InputManager.Action.MOUSE_RIGHT && !m_IsMouseLeft)
		   	{
				action.Invalidate();
				// Releasing that button ends the captured press.
				m_IsClicked = false;
		   	}
		}
	}
}
