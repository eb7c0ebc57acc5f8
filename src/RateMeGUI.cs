/*
 * Shows a one-time rating prompt once the player's total play time, kept in the saved records,
 * reaches 30 minutes. Init adds the real time since the previous Init to that total and saves it.
 * If the total is below the limit, or is negative (meaning the player has already rated), the
 * component destroys itself. Otherwise the prompt appears after one second, slides in, and slides
 * out once a button is chosen. Rating sets the total to -1 and grants 10 gold after a delay.
 * "Maybe later" resets the total to 0. While active, the prompt listens for input at MENU priority
 * and invalidates left-mouse events.
 */
using System.Collections;
using UnityEngine;

public class RateMeGUI : BaseScript
{
	public static RateMeGUI Instance;

	private GUISkin m_GUISkin;
	private GUIStyle m_AreaStyle;
	private GUIStyle m_ButtonStyle;
	private GUIStyle m_RedButtonStyle;
	private GUIStyle m_GreenButtonStyle;
	private GUIStyle m_TitleStyle;
	private GUIStyle m_Text;
	private GUIStyle m_DarkScreen;
	private Rect m_AreaRect;
	private Texture2D m_CrystalBonus;
	/// <summary>
	/// Static, so it keeps its value across scene loads. Each Init therefore adds only the time
	/// since the previous Init. The first Init starts from 0 and counts from application start.
	/// </summary>
	static private float m_LastPlayTime;
	static private float m_PlayTime;

	private float m_PosX;
	private float m_Time;
	private float m_TimeBeforeShowPopUp = 30.0f * 60.0f;//30 min
	private float k_Time = 0.5f;
	private bool m_IsComing = true;
	private float m_DecalDist = Mathf.Max(Screen.width * 0.5f,600);

	public bool m_IsVisible = false;
	public string m_Title = "Rate Son Of Light";
	public string m_Content = "If you enjoy playing Son Of Light, please take a moment to rate it. Thanks for your support!";
	private string m_RateText;
	private string m_MaybeText;
	private string m_NoText;
	public bool m_ButtonLocker = false;
	private Rect temp;
	private bool m_IsClicked = false;

	private void Awake()
	{
		Instance = this;
	}

	protected override void Init()
	{
		base.Init ();

		m_ButtonLocker = false;

		if (Saver.RecordsData.Instance.m_TotalPlayedTime < 0)
		{
			Destroy(this);
			return;
		}

		m_GUISkin = Resources.Load<GUISkin> ("GUI Skins/SpaceSkin"); 
		UpdateStyles ();
		UpdateRects ();
		m_CrystalBonus = Resources.Load("Sprites/GUI/CrystalBonus") as Texture2D;

		// For example, with a saved total of 1700 s and 150 s since the previous Init, the total
		// becomes 1850, which reaches the 1800 s limit, so the prompt goes ahead.
		float tPlayDelta =     Time.realtimeSinceStartup  - m_LastPlayTime;
		Saver.RecordsData.Instance.m_TotalPlayedTime += tPlayDelta;
		Saver.SaveRecords();

		m_LastPlayTime =  Time.realtimeSinceStartup;

		if (Saver.RecordsData.Instance.m_TotalPlayedTime < m_TimeBeforeShowPopUp)
		{
			Destroy(this);
			return;
		}

		m_Time = 0;
		m_PosX = m_DecalDist;
		m_AreaRect.x += m_PosX;

		StartCoroutine(Waiting());

		m_Title = SmartLocalization.LanguageManager.Instance.GetTextValue("RateSonOfLight");
		m_Content = SmartLocalization.LanguageManager.Instance.GetTextValue("RateContent");
		m_RateText = SmartLocalization.LanguageManager.Instance.GetTextValue("Rate");
		m_MaybeText = SmartLocalization.LanguageManager.Instance.GetTextValue("MaybeLater");
		m_NoText = SmartLocalization.LanguageManager.Instance.GetTextValue("NoThanks");
		
		InputManager.Instance.AddListener(this, InputManager.Priority.MENU);
		
		GoogleUniversalAnalytics.Instance.sendAppScreenHit("RateMe");
	}

	protected override void Destroy()
	{
		base.Destroy ();
		Instance = null;
		InputManager.Instance.RemoveListener(this);
	}

	private IEnumerator Waiting()
	{
		yield return new WaitForSeconds(1.0f);
		m_IsVisible = true;
	}
	
	private void UpdateStyles()
	{
		m_AreaStyle = m_GUISkin.GetStyle("Box");
		m_ButtonStyle = m_GUISkin.GetStyle("Button");
		m_GreenButtonStyle =  m_GUISkin.GetStyle("GreenButton");
		m_RedButtonStyle = m_GUISkin.GetStyle("RedButton");
		m_TitleStyle = m_GUISkin.GetStyle("TitleGun");
		m_Text = m_GUISkin.GetStyle("MiniInfoLabel");
		m_DarkScreen = m_GUISkin.GetStyle("DarkScreen");
	}
	
	private void UpdateRects()
	{
		m_AreaRect = new Rect(0,0,500,550);
		m_AreaRect.x = Screen.width * 0.5f - m_AreaRect.width * 0.5f;
		m_AreaRect.y = Screen.height * 0.5f - m_AreaRect.height  * 0.5f;
	}

	void Update()
	{
		// Update uses scaled Time.deltaTime, so the slide stops whenever the time scale is 0.
		if (!m_IsVisible)
			return;

		if (m_Time < k_Time)
		{
			m_Time += Time.deltaTime;
			float tRatio = m_Time / k_Time;
			if (m_IsComing) {
				m_PosX = Mathf.SmoothStep(m_DecalDist,0,tRatio);
			}
			else {
				m_PosX = Mathf.SmoothStep(0,-m_DecalDist,tRatio);
			}
			
			m_AreaRect.x = Screen.width * 0.5f - m_AreaRect.width * 0.5f;
			m_AreaRect.x += m_PosX;
			
			if (tRatio >= 1 && !m_IsComing)
			{
				Destroy(this);
			}
		}
	}

	private void OnGUI()
	{
		if (!m_IsVisible)
			return;

		GUI.depth = 100;

		GUILayout.BeginArea(new Rect(0,0,Screen.width + 100,Screen.height + 100), m_DarkScreen);
		GUILayout.EndArea();

		// Scales by Screen.width/500 so the 500-wide panel fills the screen width. The translation
		// cancels the area's x, leaving the left edge at the scaled m_PosX, and it centres the
		// panel vertically.
		GUI.matrix = Matrix4x4.TRS( 
			-new Vector3(((m_AreaRect.x - m_PosX) * (Screen.width / m_AreaRect.width)),
			             ((m_AreaRect.y + m_AreaRect.height  * 0.5f) * (Screen.width / m_AreaRect.width) 
			                            - Screen.height * 0.5f)), 
			Quaternion.identity, 
			Vector3.one * (Screen.width / m_AreaRect.width));

		GUILayout.BeginArea(m_AreaRect, m_AreaStyle);

		GUILayout.Label(m_Title,m_TitleStyle);

		GUILayout.FlexibleSpace();

		GUILayout.TextArea(m_Content,m_Text);
		
		GUILayout.FlexibleSpace();

		GUILayout.BeginHorizontal();

		// The Button call runs before the lock check, so the button is still drawn and laid out
		// after the lock is set. The lock only stops a second click from acting.
		if (GUILayout.Button(m_RateText,m_GreenButtonStyle) && !m_ButtonLocker)
		{
			// The reward coroutine runs on LoadLevel.Instance rather than here. The slide-out
			// destroys this component after 0.5 s, before the 1 s wait ends.
			LoadLevel.Instance.StartCoroutine (WaitSound());

			m_ButtonLocker = true;
			SoundManager.PlaySound("Sounds/click1",1.0f);

			// -1 marks the game as rated, so the check at the start of Init destroys every later
			// prompt at once.
			Saver.RecordsData.Instance.m_TotalPlayedTime = -1;
			Saver.SaveRecords();
			m_Time = 0;
			m_IsComing = false;

			GoogleUniversalAnalytics.Instance.sendSocialHit("GooglePlay","Rate","SonOfLight");
			Application.OpenURL("http://play.google.com/store/apps/details?id=com.TorteDor.SonOfLight");
		}
		GUILayout.EndHorizontal();

		Rect rect = GUILayoutUtility.GetLastRect();
		// GetLastRect returns a placeholder during the layout pass, and its x of 0 is skipped. In
		// the repaint pass, the row rect, made absolute by adding the area origin, places the
		// crystal icon inside the row's right end. For example, a 64-pixel icon gets its left edge
		// 80 pixels before the row's right edge.
		if (rect.x != 0)
		{
			temp = rect;
			temp.y += m_AreaRect.y;
			temp.x += m_AreaRect.x + temp.width - m_CrystalBonus.width * 1.25f; 
			temp.width = m_CrystalBonus.width;
			temp.height = m_CrystalBonus.height;
		}

		GUILayout.BeginHorizontal();
		
		if (GUILayout.Button(m_MaybeText,m_RedButtonStyle) && !m_ButtonLocker)
		{
			m_ButtonLocker = true;
			
			SoundManager.PlaySound("Sounds/click1",1.0f);
			// Resetting the total to 0 means another 30 minutes of play is needed before the
			// prompt shows again.
			Saver.RecordsData.Instance.m_TotalPlayedTime = 0;
			Saver.SaveRecords();
			m_Time = 0;
			m_IsComing = false;
			
			GoogleUniversalAnalytics.Instance.sendEventHit("RateSoL","MaybeLater",null,-1);
		}
		
		GUILayout.EndHorizontal();

		GUILayout.EndArea();

		GUI.DrawTexture(temp, m_CrystalBonus);

		GUI.depth = 0;
		GUI.matrix = Matrix4x4.identity;
	}

	private IEnumerator WaitSound()
	{
		
		yield return new WaitForSeconds(1.0f);

		CrystalPocket.Gold += 10;

		Saver.SavePocket();
		SoundManager.PlaySound("Sounds/buy",1.0f);
	}

	public override void OnEventBegin(ActionEvent action)
	{
		base.OnEventBegin (action);

		// A press is tracked from begin to end so that every later event of the same press is also
		// invalidated.
		if (action.Action == InputManager.Action.MOUSE_LEFT)
		{
			m_IsClicked = true;
			action.Invalidate();
		}
	}
	
	public override void OnEventUpdate(ActionEvent action)
	{
		base.OnEventUpdate (action);

		if (action.Action == InputManager.Action.MOUSE_LEFT && m_IsClicked)
		{
			action.Invalidate();
		}
	}
	
	public override void OnEventEnd(ActionEvent action)
	{
		base.OnEventEnd (action);

		if (action.Action == InputManager.Action.MOUSE_LEFT && m_IsClicked)
		{
			action.Invalidate();
			m_IsClicked = false;
		}
	}


}
