/*
 * Options screen drawn with immediate-mode GUI while it is enabled. Each row is a button that
 * cycles one PlayerPrefs value and saves it at once: music and sound volume in 25% steps, the
 * control mode and, once the skin is available, the skin toggle. Values are read again every
 * frame, so the labels always show what is saved. Back disables this screen and enables
 * MainMenuGUI.
 */
using UnityEngine;
using SmartLocalization;

public class OptionGUI : BaseScript
{
    public static OptionGUI Instance;

    private GUIStyle m_AreaStyle;
    private GUIStyle m_ButtonStyle;
    private GUIStyle m_TitleStyle;
    private GUIStyle m_Text;
    private Rect m_AreaRect;
    private float m_RatioScreen = 1f;

    private string m_OptionsText;
    private string m_MusicText;
    private string m_SoundText;
    private string m_ControlText;
    private string m_FollowText;
    private string m_DragText;
    private string m_SkinText;
    private string m_OnText;
    private string m_OffText;
    private string m_BackText;

    void Awake()
    {
        Instance = this;
    }

    protected override void Init()
    {
        base.Init();

        // Screens less than 1.4 times as tall as they are wide get a divisor of 1.3, which shrinks
        // the drawn box.
        if ((float)Screen.height / (float)Screen.width < 1.4f)
        {
            m_RatioScreen = 1.3f;
        }
        GUISkin skin = Resources.Load<GUISkin>("GUI Skins/SpaceSkin");
        m_AreaStyle = skin.GetStyle("Box");
        m_ButtonStyle = skin.GetStyle("MenuBlueButton");
        m_TitleStyle = skin.GetStyle("Title");
        m_Text = skin.GetStyle("BasicText");
        // A 500×500 box, centred horizontally, whose bottom edge is the bottom edge of the screen
        // in unscaled coordinates.
        m_AreaRect = new Rect(Screen.width * 0.5f - 250f, Screen.height - 500f, 500f, 500f);

        m_OptionsText = LanguageManager.Instance.GetTextValue("Options");
        m_MusicText = LanguageManager.Instance.GetTextValue("Music");
        m_SoundText = LanguageManager.Instance.GetTextValue("Sound");
        m_ControlText = LanguageManager.Instance.GetTextValue("Controls");
        m_FollowText = LanguageManager.Instance.GetTextValue("ControlFollow");
        m_DragText = LanguageManager.Instance.GetTextValue("ControlDrag");
        m_SkinText = LanguageManager.Instance.GetTextValue("Skin");
        m_OnText = LanguageManager.Instance.GetTextValue("On");
        m_OffText = LanguageManager.Instance.GetTextValue("Off");
        m_BackText = LanguageManager.Instance.GetTextValue("Back");
    }

    void OnGUI()
    {
        // Unlike the centred dialogs, this matrix pins the bottom centre of m_AreaRect to the
        // bottom centre of the screen. The scale is Screen.width / 500 / m_RatioScreen, and the
        // translation subtracts the scaled bottom-centre point, then adds half the screen width
        // and the full screen height.
        GUI.matrix = Matrix4x4.TRS(-new Vector3((m_AreaRect.x + m_AreaRect.width * 0.5f) * (Screen.width / 500f) / m_RatioScreen - Screen.width * 0.5f, (m_AreaRect.y + m_AreaRect.height) * (Screen.width / 500f) / m_RatioScreen - Screen.height), Quaternion.identity, Vector3.one * (Screen.width / 500f) / m_RatioScreen);

        GUILayout.BeginArea(m_AreaRect, m_AreaStyle);
        GUILayout.Label(m_OptionsText, m_TitleStyle);
        GUILayout.FlexibleSpace();

        // GetFloat returns 0 for a missing key, so an unset volume shows 0% and the first click
        // makes it 25%.
        float music = PlayerPrefs.GetFloat("music");
        if (Setting(m_MusicText, Mathf.RoundToInt(music * 100f) + "%"))
        {
            music = NextVolume(music);
            PlayerPrefs.SetFloat("music", music);
            PlayerPrefs.Save();
            // The new level goes straight onto PlayMusic's source, scaled from its initial volume,
            // so the change is heard without restarting the track.
            if (PlayMusic.m_AudioSource)
            {
                PlayMusic.m_AudioSource.volume = PlayMusic.m_InitialVolume * music;
            }
        }

        float sound = PlayerPrefs.GetFloat("sound");
        if (Setting(m_SoundText, Mathf.RoundToInt(sound * 100f) + "%"))
        {
            PlayerPrefs.SetFloat("sound", NextVolume(sound));
            PlayerPrefs.Save();
        }

        // A missing key counts as 1, the follow mode; 1 - lockOn flips between 1 and 0.
        int lockOn = PlayerPrefs.GetInt("ControlLockOn", 1);
        if (Setting(m_ControlText, lockOn == 1 ? m_FollowText : m_DragText))
        {
            PlayerPrefs.SetInt("ControlLockOn", 1 - lockOn);
            PlayerPrefs.Save();
        }

        // The skin row only appears when the cash shop data marks the skin as available; a missing
        // key counts as on.
        if (Saver.CashShopData.Instance.m_IsSkinAvailable)
        {
            int skin = PlayerPrefs.GetInt("skin", 1);
            if (Setting(m_SkinText, skin == 1 ? m_OnText : m_OffText))
            {
                PlayerPrefs.SetInt("skin", 1 - skin);
                PlayerPrefs.Save();
            }
        }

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

    /// <summary>
    /// Draws the button with its current value beside it on one row and plays the click sound. It
    /// returns whether the button was pressed this frame, which tells the caller to change the
    /// setting.
    /// </summary>
    private bool Setting(string text, string value)
    {
        GUILayout.BeginHorizontal();
        bool clicked = GUILayout.Button(text, m_ButtonStyle);
        GUILayout.Label(value, m_Text);
        GUILayout.EndHorizontal();
        if (clicked)
        {
            SoundManager.PlaySound("Sounds/click1", 1f);
        }
        return clicked;
    }

    // 25 % steps; after 100 % comes 0 %.
    private static float NextVolume(float volume)
    {
        // Mathf.Min caps a value that is off the 25% grid at full volume: 0.9 becomes 1, and the
        // next click then gives 0.
        return volume >= 1f ? 0f : Mathf.Min(volume + 0.25f, 1f);
    }
}
