/*
 * Unlocks the next item in s_Items once the best distance reaches that item's stage distance,
 * saves the records and opens a dialog. The same dialog also shows explanations, each only once,
 * keyed by a PlayerPrefs flag. Show fills in the texts and enables the component, so OnGUI draws
 * only while the dialog is open. OK disables it again: after a new item it opens QuestGUI's
 * end-of-quest screen, and after an explanation it sets the flag so that Show skips that
 * explanation from then on.
 */
using UnityEngine;
using SmartLocalization;

// Presents a newly unlocked item after a game, or a one-time explanation during one.
public class NewItemGUI : BaseScript
{
    public static NewItemGUI Instance;

    // Unlock order, one per stage distance: the order BattleField.GenerateSpecialShip implies.
    private static readonly string[] s_Items = { "Ultimate", "Bomber", "AidShip", "Energyser", "Droper", "Speeder" };

    private GUIStyle m_AreaStyle;
    private GUIStyle m_ButtonStyle;
    private GUIStyle m_TitleStyle;
    private GUIStyle m_Text;
    private GUIStyle m_DarkScreen;
    private Rect m_AreaRect;
    private float m_RatioScreen = 1f;

    private string m_Title;
    private string m_Content;
    private string m_OKText;
    // The PlayerPrefs key that remembers the explanation shown; null for a new item.
    private string m_TutoPref;

    void Awake()
    {
        Instance = this;
    }

    protected override void Init()
    {
        base.Init();

        // A screen less than 1.4 times as tall as it is wide, e.g. 1280×1024 with a ratio of 1.25,
        // gets a divisor of 1.3, so OnGUI's scale makes the dialog smaller.
        if ((float)Screen.height / (float)Screen.width < 1.4f)
        {
            m_RatioScreen = 1.3f;
        }
        GUISkin skin = Resources.Load<GUISkin>("GUI Skins/SpaceSkin");
        m_AreaStyle = skin.GetStyle("Box");
        m_ButtonStyle = skin.GetStyle("GreenButton");
        m_TitleStyle = skin.GetStyle("TitleGun");
        m_Text = skin.GetStyle("BasicText");
        m_DarkScreen = skin.GetStyle("DarkScreen");
        // A 500×550 box centred in unscaled coordinates; OnGUI's matrix scales it and moves its
        // centre to the screen centre.
        m_AreaRect = new Rect(Screen.width * 0.5f - 250f, Screen.height * 0.5f - 275f, 500f, 550f);

        m_OKText = LanguageManager.Instance.GetTextValue("OK");
    }

    public bool CheckNewItem()
    {
        Saver.RecordsData records = Saver.RecordsData.Instance;
        // item is the index of the first item that is not yet active, in s_Items order; with
        // Ultimate and Bomber active it is 2 (AidShip), and with all six active it is
        // s_Items.Length.
        int item = !records.m_IsUltimateActive ? 0 : !records.m_IsBomberActive ? 1 : !records.m_IsAidShipActive ? 2
            : !records.m_IsEnergyserActive ? 3 : !records.m_IsDroperActive ? 4 : !records.m_IsSpeederActive ? 5 : s_Items.Length;
        // At most one item unlocks per call, and only when m_BestDistance reaches m_StageDist at
        // the same index, so items unlock strictly in order.
        if (item == s_Items.Length || records.m_BestDistance < BattleField.Instance.m_StageDist[item])
        {
            return false;
        }

        // Each line can only set a flag to true, and only the flag at index item changes; the
        // others keep their value.
        records.m_IsUltimateActive |= item == 0;
        records.m_IsBomberActive |= item == 1;
        records.m_IsAidShipActive |= item == 2;
        records.m_IsEnergyserActive |= item == 3;
        records.m_IsDroperActive |= item == 4;
        records.m_IsSpeederActive |= item == 5;
        Saver.SaveRecords();

        // The content key is "NewItem" followed by the item name, e.g. "NewItemBomber"; a null
        // flag marks the dialog as a new item.
        Show("NewItem", "NewItem" + s_Items[item], null);
        return true;
    }

    public void TutoEndGame()
    {
        Show("TutoEndGame", "TutoEndGameContent", "EndGame");
    }

    public void TutoNyan()
    {
        Show("TutoNyan", "TutoNyanContent", "TutoGame");
    }

    private void Show(string titleKey, string contentKey, string tutoPref)
    {
        // An explanation whose flag is already 1 is skipped without opening; a new item has no
        // flag and always opens.
        if (tutoPref != null && PlayerPrefs.GetInt(tutoPref) == 1)
        {
            return;
        }
        m_Title = LanguageManager.Instance.GetTextValue(titleKey);
        m_Content = LanguageManager.Instance.GetTextValue(contentKey);
        m_TutoPref = tutoPref;
        enabled = true;
    }

    void OnGUI()
    {
        GUI.depth = 100;
        GUILayout.BeginArea(new Rect(0f, 0f, Screen.width + 100f, Screen.height + 100f), m_DarkScreen);
        GUILayout.EndArea();

        // Scales by Screen.width / 500 / m_RatioScreen and translates so that the centre of
        // m_AreaRect lands on the screen centre; at 1000 pixels wide with a ratio of 1, the scale
        // is 2 and the 500-wide box spans the screen.
        GUI.matrix = Matrix4x4.TRS(-new Vector3((m_AreaRect.x + m_AreaRect.width * 0.5f) * (Screen.width / 500f) / m_RatioScreen - Screen.width * 0.5f, (m_AreaRect.y + m_AreaRect.height * 0.5f) * (Screen.width / 500f) / m_RatioScreen - Screen.height * 0.5f), Quaternion.identity, Vector3.one * (Screen.width / 500f) / m_RatioScreen);

        GUILayout.BeginArea(m_AreaRect, m_AreaStyle);
        GUILayout.Label(m_Title, m_TitleStyle);
        GUILayout.FlexibleSpace();
        GUILayout.TextArea(m_Content, m_Text);
        GUILayout.FlexibleSpace();
        if (GUILayout.Button(m_OKText, m_ButtonStyle))
        {
            SoundManager.PlaySound("Sounds/click1", 1f);
            enabled = false;
            // A null flag means a new item was shown, so the end-of-quest screen follows it.
            if (m_TutoPref == null)
            {
                QuestGUI questGUI = GetComponent<QuestGUI>();
                questGUI.enabled = true;
                questGUI.ShowEndQuestGUI();
            }
            else
            {
                PlayerPrefs.SetInt(m_TutoPref, 1);
                PlayerPrefs.Save();
            }
        }
        GUILayout.EndArea();

        GUI.depth = 0;
        GUI.matrix = Matrix4x4.identity;
    }
}
