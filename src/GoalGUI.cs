using UnityEngine;
using SmartLocalization;

// The goal panel; QuestGUI stands back while it is enabled, OK closes it.
public class GoalGUI : BaseScript
{
    public static GoalGUI Instance;

    private GUIStyle m_AreaStyle;
    private GUIStyle m_ButtonStyle;
    private GUIStyle m_TitleStyle;
    private GUIStyle m_Text;
    private GUIStyle m_DarkScreen;
    private Rect m_AreaRect;
    private float m_RatioScreen = 1f;

    private string m_TitleText;
    private string m_ContentText;
    private string m_OKText;

    void Awake()
    {
        Instance = this;
    }

    protected override void Init()
    {
        base.Init();

        if ((float)Screen.height / (float)Screen.width < 1.4f)
        {
            m_RatioScreen = 1.3f;
        }
        GUISkin skin = Resources.Load<GUISkin>("GUI Skins/SpaceSkin");
        m_AreaStyle = skin.GetStyle("Box");
        m_ButtonStyle = skin.GetStyle("Button");
        m_TitleStyle = skin.GetStyle("TitleGun");
        m_Text = skin.GetStyle("BasicText");
        m_DarkScreen = skin.GetStyle("DarkScreen");
        m_AreaRect = new Rect(Screen.width * 0.5f - 250f, Screen.height * 0.5f - 275f, 500f, 550f);

        m_TitleText = LanguageManager.Instance.GetTextValue("Goal");
        m_ContentText = LanguageManager.Instance.GetTextValue("GoalContent");
        m_OKText = LanguageManager.Instance.GetTextValue("OK");
    }

    void OnGUI()
    {
        GUI.depth = 100;
        GUILayout.BeginArea(new Rect(0f, 0f, Screen.width + 100f, Screen.height + 100f), m_DarkScreen);
        GUILayout.EndArea();

        GUI.matrix = Matrix4x4.TRS(-new Vector3((m_AreaRect.x + m_AreaRect.width * 0.5f) * (Screen.width / 500f) / m_RatioScreen - Screen.width * 0.5f, (m_AreaRect.y + m_AreaRect.height * 0.5f) * (Screen.width / 500f) / m_RatioScreen - Screen.height * 0.5f), Quaternion.identity, Vector3.one * (Screen.width / 500f) / m_RatioScreen);

        GUILayout.BeginArea(m_AreaRect, m_AreaStyle);
        GUILayout.Label(m_TitleText, m_TitleStyle);
        GUILayout.FlexibleSpace();
        GUILayout.TextArea(m_ContentText, m_Text);
        GUILayout.FlexibleSpace();
        if (GUILayout.Button(m_OKText, m_ButtonStyle))
        {
            SoundManager.PlaySound("Sounds/click1", 1f);
            enabled = false;
        }
        GUILayout.EndArea();

        GUI.depth = 0;
        GUI.matrix = Matrix4x4.identity;
    }
}
