/*
 * Draws an IMGUI credits window. Init reads four styles of the SpaceSkin skin and the localized
 * title, content and Back texts, and OnGUI draws the window scaled to the screen width. Back plays
 * a click, turns this window off and turns MainMenuGUI on again.
 */
using UnityEngine;
using SmartLocalization;

public class CreditsGUI : BaseScript
{
    public static CreditsGUI Instance;

    private GUIStyle m_AreaStyle;
    private GUIStyle m_ButtonStyle;
    private GUIStyle m_TitleStyle;
    private GUIStyle m_Text;
    private Rect m_AreaRect;
    private float m_RatioScreen = 1f;

    private string m_CreditsText;
    private string m_ContentText;
    private string m_BackText;

    void Awake()
    {
        Instance = this;
    }

    protected override void Init()
    {
        base.Init();

        // Screens less than 1.4 times as tall as they are wide get the window shrunk by 1.3: 1536
        // by 2048 gives 1.33, so the ratio becomes 1.3.
        if ((float)Screen.height / (float)Screen.width < 1.4f)
        {
            m_RatioScreen = 1.3f;
        }
        GUISkin skin = Resources.Load<GUISkin>("GUI Skins/SpaceSkin");
        m_AreaStyle = skin.GetStyle("Box");
        m_ButtonStyle = skin.GetStyle("MenuBlueButton");
        m_TitleStyle = skin.GetStyle("Title");
        m_Text = skin.GetStyle("BasicText");
        m_AreaRect = new Rect(Screen.width * 0.5f - 250f, Screen.height - 500f, 500f, 500f);

        m_CreditsText = LanguageManager.Instance.GetTextValue("Credits");
        m_ContentText = LanguageManager.Instance.GetTextValue("CreditsContent");
        m_BackText = LanguageManager.Instance.GetTextValue("Back");
    }

    void OnGUI()
    {
        // The scale is width/500 over the ratio, and the translation moves the area's bottom
        // centre to the screen's bottom centre: on 1000 by 1500, the scale is 2 and the point
        // (500, 1500) lands at (500, 1500).
        GUI.matrix = Matrix4x4.TRS(-new Vector3((m_AreaRect.x + m_AreaRect.width * 0.5f) * (Screen.width / 500f) / m_RatioScreen - Screen.width * 0.5f, (m_AreaRect.y + m_AreaRect.height) * (Screen.width / 500f) / m_RatioScreen - Screen.height), Quaternion.identity, Vector3.one * (Screen.width / 500f) / m_RatioScreen);

        GUILayout.BeginArea(m_AreaRect, m_AreaStyle);
        GUILayout.Label(m_CreditsText, m_TitleStyle);
        GUILayout.FlexibleSpace();
        GUILayout.TextArea(m_ContentText, m_Text);
        GUILayout.FlexibleSpace();
        if (GUILayout.Button(m_BackText, m_ButtonStyle))
        {
            SoundManager.PlaySound("Sounds/click1", 1f);
            enabled = false;
            MainMenuGUI.Instance.enabled = true;
        }
        GUILayout.Space(20);
        GUILayout.EndArea();

        GUI.matrix = Matrix4x4.identity;
    }
}
