/*
 * Shows a modal popup with immediate-mode GUI. The popup slides in from the right and shows a
 * title, text, an optional picture and the buttons that m_PopUpStyle selects. Once answered, it
 * slides out to the left and destroys itself. Init loads the skin and the localized button labels,
 * places the box off-screen, disables cash shop clicks and registers for input at menu priority;
 * Update then runs the slide. A button pressed in OnGUI calls ClosePopUp, which notifies
 * OnPopUpCloseEvent and starts the exit slide. Destroy unregisters input and makes the shop
 * clickable again.
 */
using UnityEngine;
using SmartLocalization;

public class PopupGUI : BaseScript
{
    /// <summary>
    /// Set in Awake and cleared in Destroy, so a newer popup replaces the reference.
    /// </summary>
    public static PopupGUI Instance = null;
    public enum pupupAnswer
    {
        YES,
        NO,
        CANCEL,
        OK,
        BUY
    }

    public enum pupupStyle
    {
        OK,
        YES_NO,
        YES_CANCEL,
        BUY_CANCEL,
        CRYSTAL_CANCEL
    };

    private GUISkin m_GUISkin;
    private GUIStyle m_AreaStyle;
    private GUIStyle m_ButtonStyle;
    private GUIStyle m_RedButtonStyle;
    private GUIStyle m_GreenButtonStyle;
    private GUIStyle m_TitleStyle;
    private GUIStyle m_Text;
    private GUIStyle m_DarkScreen;
    private Rect m_AreaRect;

    public string m_Title;
    public string m_Content;
    public Texture m_Texture;

    private Texture m_CrystalTexture;
    public string m_Price;
    public IAPProduct m_Product;
    public int m_Crystals;

    private float m_PosX;
    /// <summary>
    /// Slide duration in seconds; m_Time counts up to it for both the entry and the exit slide.
    /// </summary>
    private float k_Time = 0.5f;
    private float m_Time;
    private bool m_IsComing = true;
    /// <summary>
    /// Slide distance is half the screen width but at least 600, e.g. 960 on a 1920-wide screen and
    /// 600 on an 800-wide one.
    /// </summary>
    private float m_DecalDist = Mathf.Max(Screen.width * 0.5f, 600);
	private float m_RatioScreen = 1.0f;

    public pupupStyle m_PopUpStyle = pupupStyle.OK;

    public delegate void OnPopUpClose(PopupGUI sender, pupupAnswer answer);
    public OnPopUpClose OnPopUpCloseEvent;

    /// <summary>
    /// Once true, ClosePopUp ignores further answers, so the close callback fires at most once per
    /// popup.
    /// </summary>
    public bool m_IsClickedLocker = false;

    private string m_OKText;
    private string m_NoText;
    private string m_CancelText;
    private string m_YesText;

    /// <summary>
    /// True only while a left press that began during this popup is held.
    /// </summary>
    private bool m_IsClicked;

    void Awake()
    {
        Instance = this;
    }
  
    protected override void Init() 
    {
        base.Init();

        NewCashShop.Instance.SetClickable(false);
        m_IsClickedLocker = false;

		// Height over width: 1920x1080 gives 0.5625, below 1.4, so the GUI scale is divided by
		// 1.3; a 1080x1920 portrait screen gives 1.78 and keeps 1.0.
		float ratio = (float)Screen.height / (float)Screen.width;
		if (ratio < 1.4f) {
			m_RatioScreen = 1.3f;
		}
		
        m_GUISkin = Resources.Load<GUISkin>("GUI Skins/SpaceSkin");
        UpdateStyles();
        UpdateRects();

        if (m_PopUpStyle == pupupStyle.CRYSTAL_CANCEL)
        {
            m_CrystalTexture = Resources.Load<Texture>("Sprites/Crystals/GoldCrystal");
        }

        m_OKText = LanguageManager.Instance.GetTextValue("OK");
        m_NoText = LanguageManager.Instance.GetTextValue("No");
        m_CancelText = LanguageManager.Instance.GetTextValue("Cancel");
        m_YesText = LanguageManager.Instance.GetTextValue("Yes");

        m_Time = 0;
        // Starting at the full offset puts the box off to the right on the first frame, before
        // Update begins moving it.
        m_PosX = m_DecalDist;
        m_AreaRect.x += m_PosX;

        InputManager.Instance.AddListener(this, InputManager.Priority.MENU);
    }
    
    protected override void Destroy() 
    {
        base.Destroy();
        
        InputManager.Instance.RemoveListener(this);
        
        Instance = null;

        NewCashShop.Instance.SetClickable(true);
    }

    void UpdateStyles()
    {
        m_AreaStyle = m_GUISkin.GetStyle("Box");
        m_ButtonStyle = m_GUISkin.GetStyle("Button");
        m_GreenButtonStyle = m_GUISkin.GetStyle("GreenButton");
        m_RedButtonStyle = m_GUISkin.GetStyle("RedButton");
        m_TitleStyle = m_GUISkin.GetStyle("TitleGun");
        m_Text = m_GUISkin.GetStyle("MiniInfoLabel");
        m_DarkScreen = m_GUISkin.GetStyle("DarkScreen");
    }

    void UpdateRects()
    {
        m_AreaRect = new Rect(0, 0, 500, 550);
        m_AreaRect.x = (Screen.width * 0.5f) - (m_AreaRect.width * 0.5f);
        // Centred and bottom-aligned in screen pixels; the matrix in OnGUI rescales around these
        // coordinates.
        m_AreaRect.y = Screen.height - m_AreaRect.height;
    }

    void Update()
    {
        // After the slide finishes, the rect is no longer recomputed.
        if (m_Time < k_Time)
        {   
            m_Time += Time.deltaTime;

            float pc = m_Time / k_Time;

            if (m_IsComing)
            {
                // Mathf.SmoothStep clamps pc, so overshooting k_Time still lands exactly on 0 and
                // the box comes to rest centred.
                m_PosX = Mathf.SmoothStep(m_DecalDist, 0, pc);
            }
            else
            {
                m_PosX = Mathf.SmoothStep(0, -m_DecalDist, pc);
            }
            
            m_AreaRect.x = (Screen.width * 0.5f) - (m_AreaRect.width * 0.5f);
            m_AreaRect.x += m_PosX;

            // The component is destroyed only after the exit slide has run its full duration.
            if (pc >= 1.0f && m_IsComing == false)
            {
                Destroy(this);
            }
        }

        // Disabling the shop again on every frame keeps it unclickable even if something else
        // re-enabled it.
        NewCashShop.Instance.SetClickable(false);
    }

    void OnGUI()
    {
        //reset depth for new/old gui fusion
        GUI.depth = 1000;

		// The backdrop extends 100 pixels past the screen so the dark style covers every edge.
		GUILayout.BeginArea(new Rect(0, 0, Screen.width + 100, Screen.height + 100), m_DarkScreen);
        GUILayout.EndArea();

		// The scale fits the 500-wide box to the screen width divided by m_RatioScreen. For a
		// 1000x2000 screen at ratio 1 the scale is 2 and the translation is (-500, -2000). The box
		// centre at x 500+m_PosX then lands on screen x 500+2·m_PosX, and its bottom edge at 2000
		// maps to 2000, the screen bottom.
		GUI.matrix = Matrix4x4.TRS(-new Vector3((((m_AreaRect.x - m_PosX) + m_AreaRect.width * 0.5f) * (Screen.width / 500f)) / m_RatioScreen - Screen.width * 0.5f, 
		                                        ((m_AreaRect.y + m_AreaRect.height) * (Screen.width / 500f)) / m_RatioScreen - Screen.height), 
		                                        Quaternion.identity, 
		                                        Vector3.one * (Screen.width / 500f) / m_RatioScreen);
        
        GUILayout.BeginArea(m_AreaRect, m_AreaStyle);

        GUILayout.Label(m_Title, m_TitleStyle);

        GUILayout.TextArea(m_Content, m_Text);

        if (m_Texture != null)
        {
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            GUILayout.Label(m_Texture, GUIStyle.none);
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
        }

        GUILayout.FlexibleSpace();

        if (m_PopUpStyle == pupupStyle.CRYSTAL_CANCEL)
        {
            // With too little gold the price appears as a red label rather than a button, so only
            // Cancel can close the popup.
            if (CrystalPocket.Gold < m_Crystals)
            {
                GUILayout.Label (new GUIContent(m_Crystals.ToString(), m_CrystalTexture), m_RedButtonStyle);
            }
            else if (m_PopUpStyle == pupupStyle.CRYSTAL_CANCEL && GUILayout.Button(new GUIContent(m_Crystals.ToString(), m_CrystalTexture), m_GreenButtonStyle))
            {
                ClosePopUp(pupupAnswer.BUY);
            }
        }

        if (m_PopUpStyle == pupupStyle.BUY_CANCEL && GUILayout.Button(m_Price, m_GreenButtonStyle))
                {
            ClosePopUp(pupupAnswer.BUY);
        }


        if (m_PopUpStyle == pupupStyle.OK && GUILayout.Button(m_OKText, m_GreenButtonStyle))
        {
            ClosePopUp(pupupAnswer.OK);
        }

        if(m_PopUpStyle == pupupStyle.YES_NO || m_PopUpStyle == pupupStyle.YES_CANCEL)
        {
            if(GUILayout.Button(m_YesText, m_GreenButtonStyle))
            {
                ClosePopUp(pupupAnswer.YES);
            }
        }
        if(m_PopUpStyle == pupupStyle.YES_NO && GUILayout.Button(m_NoText, m_RedButtonStyle))
        {
            ClosePopUp(pupupAnswer.NO);
        }
        if(m_PopUpStyle == pupupStyle.YES_CANCEL || m_PopUpStyle == pupupStyle.BUY_CANCEL || m_PopUpStyle == pupupStyle.CRYSTAL_CANCEL) 
        {
            if(GUILayout.Button(m_CancelText, m_RedButtonStyle))
            {
                ClosePopUp(pupupAnswer.CANCEL);
            }
        }

        GUILayout.EndArea();

        //reset depth for new/old gui fusion
        GUI.depth = 0;
        // Restoring the identity matrix keeps later OnGUI drawing unscaled.
        GUI.matrix = Matrix4x4.identity;
    }

    void ClosePopUp(pupupAnswer answer) 
    {
        if (m_IsClickedLocker)
            return;

        SoundManager.PlaySound ("Sounds/click1");

        if (OnPopUpCloseEvent != null)
        {
            // The handler runs before the lock is set and before the exit slide starts.
            OnPopUpCloseEvent(this, answer);
        }
        
        m_IsClickedLocker = true;
        // Resetting m_Time restarts Update's animation branch, now moving in the exit direction.
        m_Time = 0;
        m_IsComing = false;
    }

    #region InputManager delegate

    public override void OnEventBegin(ActionEvent action)
    {
        base.OnEventBegin(action);
        
        if (action.Action == InputManager.Action.MOUSE_LEFT)
        {
            // Only presses that begin while this popup listens set the flag, so their update and
            // end events are invalidated as well.
            m_IsClicked = true;
            action.Invalidate();
        }
    }
    
    public override void OnEventUpdate(ActionEvent action)
    {
        base.OnEventUpdate(action);
        
        if (action.Action == InputManager.Action.MOUSE_LEFT)
        {
            if (m_IsClicked)
            {
                action.Invalidate();
            }
        }
    }
    
    public override void OnEventEnd(ActionEvent action)
    {
        base.OnEventEnd(action);
        
        if (action.Action == InputManager.Action.MOUSE_LEFT)
        {
            if (m_IsClicked)
            {
                action.Invalidate();
                // Clearing the flag on release stops later presses that began elsewhere from being
                // invalidated in OnEventUpdate and OnEventEnd.
                m_IsClicked = false;
            }
        }    
    }
    #endregion
}
