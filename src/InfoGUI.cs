/*
 * Shows a modal message box with a localized title, content and OK button, drawn with
 * immediate-mode GUI over a darkened screen. While m_IsVisible is true, Update slides the box in
 * from the right over k_Time seconds. Pressing OK restarts the timer and slides the box out to the
 * left, after which the component removes itself. OnGUI scales a 500-unit-wide layout to the
 * screen width.
 */
using UnityEngine;

public class InfoGUI : BaseScript
{
    public static InfoGUI Instance;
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
    /// <summary>
    /// Slide distance is half the screen width, but never below 600 units; Init then stretches it
    /// by m_RatioScreen.
    /// </summary>
    private float m_DecalDist = Mathf.Max(Screen.width*0.5f,600f);
    private float m_PosX;

    private float m_Time;
    public bool m_IsVisible;

    private string m_OKText;

    private float k_Time = 0.5f;
    private bool m_IsComing = true;
    private float m_RatioScreen = 1f;


    void Awake()
    {
        Instance = this;
    }

	// Use this for initialization
	protected override void Init () {

        base.Init();

        // Screens less than 1.4 times taller than wide get a 1.3 divisor, which shrinks the box in
        // OnGUI.
        float ratio = (float)Screen.height / (float)Screen.width;
        if (ratio < 1.4f)
        {
            m_RatioScreen = 1.3f;
        }
        m_GUISkin = Resources.Load("GUI Skins/SpaceSkin") as GUISkin;
        UpdateStyles();
        UpdateRects();

        // Starts the box shifted right by the full slide distance, where the entry slide begins.
        m_DecalDist *= m_RatioScreen;
        m_Time = 0f;
        m_PosX = m_DecalDist;
        m_AreaRect.x += m_PosX;

        m_OKText = SmartLocalization.LanguageManager.Instance.GetTextValue("OK");
	}

    void UpdateStyles()
    {

        m_AreaStyle = m_GUISkin.GetStyle("Box");
        m_ButtonStyle = m_GUISkin.GetStyle("Button");
        m_GreenButtonStyle = m_GUISkin.GetStyle("GreenButton");
        m_RedButtonStyle = m_GUISkin.GetStyle("RedButton");
        m_TitleStyle = m_GUISkin.GetStyle("TitleGun");
        m_Text = new GUIStyle(m_GUISkin.GetStyle("BasicText"));
        m_DarkScreen = m_GUISkin.GetStyle("DarkScreen");
        

        m_Text.alignment = TextAnchor.MiddleLeft;
    }

    void UpdateRects()
    {
        m_AreaRect = new Rect(0f, 0f, 500f, 550f);

        m_AreaRect.x = (Screen.width * 0.5f) - (m_AreaRect.width * 0.5f);
        m_AreaRect.y = (Screen.height * 0.5f) - (m_AreaRect.height * 0.5f);
    }

	// Update is called once per frame
	void Update () {

        if (!m_IsVisible)
        {
            return;
        }

        // pct can pass 1 on the last frame; SmoothStep clamps it, so the box lands exactly at 0 or
        // -m_DecalDist.
        if (m_Time < k_Time)
        {
            m_Time += Time.deltaTime;
            float pct = m_Time / k_Time;
            if (m_IsComing)
            {
                m_PosX = Mathf.SmoothStep(m_DecalDist, 0f, pct);
            }
            else
            {
                m_PosX = Mathf.SmoothStep(0f, -m_DecalDist, pct);
            }
            m_AreaRect.x = (Screen.width * 0.5f) - (m_AreaRect.width * 0.5f);
            m_AreaRect.x += m_PosX;

            if (pct >= 1f && !m_IsComing)
            {
                Destroy(this);
            }
        }
	}

    void OnGUI()
    {
        if (!m_IsVisible)
        {
            return;
        }

        GUI.depth = 100;

        // Drawn before the matrix is set, so the dark overlay uses pixel coordinates and
        // overshoots the screen by 100 pixels.
        GUILayout.BeginArea(new Rect(0f,0f, Screen.width + 100f,Screen.height + 100f), m_DarkScreen);
        GUILayout.EndArea();

        // With scale s = Screen.width / 500 / m_RatioScreen, the box center maps to the screen
        // center plus s times m_PosX. Example: a 1000-pixel-wide portrait screen gives s = 2, so
        // the 500-unit box fills the width.
        GUI.matrix = Matrix4x4.TRS(-
                                 new Vector3(((m_AreaRect.x - m_PosX)+ m_AreaRect.width*0.5f) * (Screen.width / 500f) / m_RatioScreen - Screen.width * 0.5f
                                            , ((m_AreaRect.y)        + m_AreaRect.height*0.5f) * (Screen.width / 500f) / m_RatioScreen - Screen.height * 0.5f)
                                  , Quaternion.identity, Vector3.one * (Screen.width / 500f) / m_RatioScreen);

        GUILayout.BeginArea(m_AreaRect, m_AreaStyle);
        GUILayout.Label(m_Title, m_TitleStyle);
        GUILayout.FlexibleSpace();
        GUILayout.TextArea(m_Content,m_Text);
        GUILayout.FlexibleSpace();
        if (GUILayout.Button(m_OKText, m_ButtonStyle))
        {
            SoundManager.PlaySound("Sounds/click1", 1f);
            // Resetting m_Time restarts the Update timer, now for the exit slide.
            m_Time = 0f;
            m_IsComing = false;
        }

        GUILayout.EndArea();

        GUI.depth = 0;
        GUI.matrix = Matrix4x4.identity;
    }
}
