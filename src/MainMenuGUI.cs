/*
 * Draws the main menu with Unity's immediate-mode GUI and routes each button to its destination: a
 * delayed scene load, another menu component, the cash shop, a social page or an exit
 * confirmation. Init loads the skin and textures, builds styles and rects, fetches localized
 * labels and registers for menu-priority input; Destroy unregisters it. Each OnGUI pass draws the
 * cash shop button in raw screen pixels, then scales a fixed 500-unit layout area to the screen.
 * Every button becomes an inert label while an info, popup or rate-me overlay exists, and the
 * component hands control to other menus by disabling itself.
 */
using UnityEngine;
using System.Collections;

public class MainMenuGUI : BaseScript
{
	/// <summary>
	/// Set by the first instance to wake; later instances leave it pointing at the first.
	/// </summary>
	public static MainMenuGUI Instance;
	private GUISkin m_GUISkin;
	
	private GUIStyle m_AreaStyle;
	private GUIStyle m_ButtonStyle;
	private GUIStyle m_GreenButtonStyle;
	private GUIStyle m_GoldButtonStyle;
	private GUIStyle m_Title;
	
	private GUIStyle m_SocialIconFacebook;
	private GUIStyle m_SocialIconTwitter;
	private GUIStyle m_BlockSocialIcons;

    private GUIStyle m_ShopButtonIcons;

	private Rect m_AreaRect;
    private Rect m_CashShopRect;

	private Texture m_FacebookIcon;
	private Texture m_TwitterIcon;


	private string PlayText;
	private string UpgradesText;
	private string ShopText;
	private string OptionsText;
	private string CreditsText;
    private string CashShopText;

    /// <summary>
    /// Set while the exit popup is open so repeated Escape presses do not add another popup.
    /// </summary>
    private bool m_IsWaitingConfirmation = false;
	/// <summary>
	/// Extra divisor on the GUI scale; it stays 1 unless Init finds a wide screen.
	/// </summary>
	private float m_RatioScreen = 1.0f;
	
	void Awake()
	{
		if (Instance == null)
			Instance = this;

        FacebookCombo.init ();
	}
	
	protected override void Init ()
	{
		// For example, 1536x2048 gives 1.33, below 1.4, so the menu is drawn at 1/1.3 of its
		// normal scale.
		float ratio = (float) Screen.height / (float) Screen.width;
		if (ratio < 1.4f)
		{
			m_RatioScreen = 1.3f;
		}
		
		m_GUISkin = Resources.Load<GUISkin>("GUI Skins/SpaceSkin");
		
		m_FacebookIcon = Resources.Load<Texture>("GUI/Social Icons/facebook");
		m_TwitterIcon = Resources.Load<Texture>("GUI/Social Icons/twitter");
		
		UpdateStyles();
		UpdateRects();
		
		if(LoadLevel.m_IsShopMenuWanted)
		{
			LoadLevel.m_IsShopMenuWanted = false;
			LoadShop();
		}
		
		PlayText = SmartLocalization.LanguageManager.Instance.GetTextValue("Play");
		UpgradesText = SmartLocalization.LanguageManager.Instance.GetTextValue("Upgrades");
		ShopText = SmartLocalization.LanguageManager.Instance.GetTextValue("Shop");
		OptionsText = SmartLocalization.LanguageManager.Instance.GetTextValue("Options");
		CreditsText = SmartLocalization.LanguageManager.Instance.GetTextValue("Credits");
		
		CashShopText = SmartLocalization.LanguageManager.Instance.GetTextValue("Shop");

        InputManager.Instance.AddListener(this, InputManager.Priority.MENU);
	}
	
	protected override void Destroy()
	{
        base.Destroy();
        InputManager.Instance.RemoveListener(this);
	}
	
	
	void UpdateStyles()
	{
		m_AreaStyle = m_GUISkin.GetStyle("Box");
		m_ButtonStyle = m_GUISkin.GetStyle("MenuBlueButton");
		m_GreenButtonStyle = m_GUISkin.GetStyle("MenuGreenButton");
		m_GoldButtonStyle = m_GUISkin.GetStyle("YellowButton");
		m_Title = m_GUISkin.GetStyle("Title");
		
		m_SocialIconFacebook = m_GUISkin.GetStyle("SocialIconFacebook");
		m_SocialIconTwitter = m_GUISkin.GetStyle("SocialIconTwitter");
		m_BlockSocialIcons = m_GUISkin.GetStyle("BlockSocialIcons");

        // Copied with the GUIStyle copy constructor so the font and offset changes in UpdateRects
        // leave the skin's own style unchanged.
        m_ShopButtonIcons = new GUIStyle(m_GUISkin.GetStyle("ShopButton"));
	}
	
	void UpdateRects()
	{
		// The layout area is 500x500 units, centred horizontally and resting on the bottom edge
		// before the GUI matrix scales it.
		m_AreaRect = new Rect(0, 0, 500, 500);
		m_AreaRect.x = Screen.width * 0.5f - (m_AreaRect.width * 0.5f);
		m_AreaRect.y = Screen.height - m_AreaRect.height;

        // Screen.width is divided as a float here; a 1000-pixel-wide screen at ratio 1 gives a
        // 284x270 button in screen pixels.
        m_CashShopRect = new Rect(0, 0, 142 * (Screen.width / m_AreaRect.width) / m_RatioScreen, 135 * (Screen.width / m_AreaRect.width) / m_RatioScreen);

        // Screens narrower than 500 pixels get a smaller font and push the label down 10 pixels.
        if (Screen.width < 500)
        {
            m_ShopButtonIcons.font = Resources.Load<Font>("Fonts/Anita semi square 10");
            m_ShopButtonIcons.contentOffset = new Vector2(0, 10);
        }
	}
	
	private IEnumerator WaitLoad(string level, float wait)
	{
		// The scene loads only after the delay, so the click sound started just before it has that
		// long to play.
		yield return new WaitForSeconds(wait);
		LoadLevel.Load(level);
	}
	
	private void OnGUI()
	{
	    // The cash shop button uses the identity matrix, so its rect is in unscaled pixels at the
	    // top-left corner.
	    GUI.matrix = Matrix4x4.identity;

        if(GUINoLayoutButton(m_CashShopRect, CashShopText, m_ShopButtonIcons))
        {
            GoogleUniversalAnalytics.Instance.sendEventHit("MainMenu", "CashShop", null, -1);
            SoundManager.PlaySound("Sounds/click1", 1f);
            // Disabling this component stops its OnGUI, so the cash shop is the only one of these
            // two menus drawn.
            enabled = false;
            NewCashShop.Instance.m_PreviousUI = this;
            NewCashShop.Instance.m_CrystalNeeded = 0;
            NewCashShop.Instance.Show(true);
        }

        // Scales by s = Screen.width/500/m_RatioScreen, then translates so the area's bottom
        // centre lands on the screen's bottom centre. At 1000x1600, s is 2 and the translation is
        // (-500, -1600), so the point (500, 1600) maps to (500, 1600).
        GUI.matrix = Matrix4x4.TRS(-new Vector3((m_AreaRect.x + m_AreaRect.width * .5f) * (Screen.width / 500f) / m_RatioScreen - Screen.width * .5f, (m_AreaRect.y + m_AreaRect.height) * (Screen.width / 500f) / m_RatioScreen - Screen.height), Quaternion.identity, Vector3.one * (Screen.width / 500f) / m_RatioScreen);

        GUILayout.BeginArea(m_AreaRect);

        GUILayout.FlexibleSpace();
		
		if (GUIButton(PlayText, m_GreenButtonStyle))
		{
			SoundManager.PlaySound("Sounds/click1", 1f);
			// The coroutine runs on this component, and the button can be pressed again during the
			// 0.5-second wait.
			StartCoroutine(WaitLoad("Game", 0.5f));
		}
		
		GUILayout.Space(40);
		
		if (GUIButton(UpgradesText, m_ButtonStyle))
		{
            SoundManager.PlaySound("Sounds/click1", 1f);
			StartCoroutine(WaitLoad("Shop", 0.4f));
		}
		
		if (GUIButton(OptionsText, m_ButtonStyle))
		{
			SoundManager.PlaySound("Sounds/click1", 1f);
			enabled = false;
			OptionGUI.Instance.enabled = true;
		}
		if (GUIButton(CreditsText, m_ButtonStyle))
		{
			SoundManager.PlaySound("Sounds/click1", 1f);
			enabled = false;
			CreditsGUI.Instance.enabled = true;
		}

        GUILayout.FlexibleSpace();
		
		GUILayout.BeginHorizontal();
		
		GUILayout.FlexibleSpace();	
			
		GUILayout.BeginHorizontal(m_BlockSocialIcons);
		if (GUIButton(m_FacebookIcon, m_SocialIconFacebook))
		{
            SoundManager.PlaySound("Sounds/click1", 1f);
            GoogleUniversalAnalytics.Instance.sendSocialHit("Facebook", "Visit", "SampleStudioFacebook");
			Application.OpenURL("http://www.facebook.com/SampleStudio");
		}
		if (GUIButton(m_TwitterIcon, m_SocialIconTwitter))
		{
            SoundManager.PlaySound("Sounds/click1", 1f);
            GoogleUniversalAnalytics.Instance.sendSocialHit("Twitter", "Visit", "SampleStudioTwitter");
			Application.OpenURL("http://twitter.com/sample_studio");
		}
		GUILayout.EndHorizontal();
                
        GUILayout.FlexibleSpace();
		
		GUILayout.EndHorizontal();
		
		GUILayout.Space(20);

        GUILayout.EndArea();

        // GUI.matrix is global GUI state, so it is reset to keep the scale off GUI drawn later.
        GUI.matrix = Matrix4x4.identity;
	}
	
	
	private bool GUIButton(string text, GUIStyle style, GUILayoutOption options)
	{
		// Unity objects test false once destroyed, so any live PopupGUI or RateMeGUI makes the
		// button a non-clickable label that returns false.
		if ((InfoGUI.Instance && InfoGUI.Instance.m_IsVisible) || PopupGUI.Instance || RateMeGUI.Instance)
		{
			GUILayout.Label(text, style, options);
			return false;
		}
		else
			return GUILayout.Button(text, style, options);
	}
	
	private bool GUIButton(string text, GUIStyle style)
	{
		if ((InfoGUI.Instance && InfoGUI.Instance.m_IsVisible) || PopupGUI.Instance || RateMeGUI.Instance)
		{
			GUILayout.Label(text, style);
			return false;
		}
		else
			return GUILayout.Button(text, style);
	}

    /// <summary>
    /// Same gating as GUIButton, but it draws at an explicit rect outside the layout area.
    /// </summary>
    private bool GUINoLayoutButton(Rect r, string text, GUIStyle style)
    {
        if ((InfoGUI.Instance && InfoGUI.Instance.m_IsVisible) || PopupGUI.Instance || RateMeGUI.Instance)
        {
            GUI.Label(r, text, style);
            return false;
        }
        else
            return GUI.Button(r, text, style);
    }

	private bool GUIButton(Texture text, GUIStyle style, GUILayoutOption options)
	{
		if ((InfoGUI.Instance && InfoGUI.Instance.m_IsVisible) || PopupGUI.Instance  || RateMeGUI.Instance)
		{
			GUILayout.Label(text, style, options);
			return false;
		}
		else
			return GUILayout.Button(text, style, options);
	}
	
	private bool GUIButton(Texture text, GUIStyle style)
	{
		if ((InfoGUI.Instance && InfoGUI.Instance.m_IsVisible) || PopupGUI.Instance  || RateMeGUI.Instance)
		{
			GUILayout.Label(text, style);
			return false;
		}
		else
			return GUILayout.Button(text, style);
	}
	
	
	void LoadShop()
	{
		enabled = false;
		ShopMenu.Instance.enabled = true;
	}
	
	private void OnEnable()
	{
		// Runs again each time another menu re-enables this one, so every return to the main menu
		// is logged as a screen view.
		GoogleUniversalAnalytics.Instance.sendAppScreenHit("MainMenu");
	}
		
	public override void OnEventBegin (ActionEvent action)
	{
		base.OnEventBegin (action);
		// The event is invalidated only when the popup is actually opened.
		if (action.Action == InputManager.Action.ECHAP && !m_IsWaitingConfirmation)
        {
            action.Invalidate();
            m_IsWaitingConfirmation = true;
            // The popup is added to this GameObject; while it exists, the GUIButton checks turn
            // the menu buttons into labels.
            var popup = this.gameObject.AddComponent<PopupGUI>();
            popup.m_Title = SmartLocalization.LanguageManager.Instance.GetTextValue("Exit");
            popup.m_Content = SmartLocalization.LanguageManager.Instance.GetTextValue("ExitContent");
            popup.m_PopUpStyle = PopupGUI.pupupStyle.YES_CANCEL;

            popup.OnPopUpCloseEvent += OnPopUpClose;
		}
	}

    private void OnPopUpClose(PopupGUI sender, PopupGUI.pupupAnswer answer)
	{
        // Any answer clears the flag, so Escape can open the popup again after a cancel; only YES
        // quits.
        m_IsWaitingConfirmation = false;
        if(answer == PopupGUI.pupupAnswer.YES)
        {
            Application.Quit();
        }
	}
}
