/*
 * Draws a gold pocket button and one row for each upgrade tree of the player's current ship. Each
 * row shows its level blocks, the next price, and a button that starts the upgrade, shows the time
 * left, or sends the player to the cash shop for the missing gold. While an info box, a wait box,
 * a popup or a rating prompt is up, buttons are drawn as plain labels. Init registers with
 * InputManager and Destroy unregisters; every event is invalidated while the screen is enabled.
 */
using UnityEngine;
using SmartLocalization;

/// <summary>
/// The ship upgrade screen on the main camera, the ship's counterpart of UpgradeGunGUI. GunShop
/// enables it; Back hands control back to GunShop and Warehouse. Touches are held back while it is
/// open, so the guns under it cannot be dragged or tapped.
/// </summary>
public class UpgradeShipGUI : BaseScript
{
    public static UpgradeShipGUI Instance;

    private GUISkin m_GUISkin;
    private GUIStyle m_AreaStyle;
    private GUIStyle m_ButtonStyle;
    private GUIStyle m_RedButtonStyle;
    private GUIStyle m_UpgradeGreenButtonStyle;
    private GUIStyle m_UpgradeGoldButtonStyle;
    private GUIStyle m_TextTitleStyle;
    private GUIStyle m_UpgradeLevelBlock;
    private GUIStyle m_UpgradedLevelBlock;
    private GUIStyle m_UpgradingLevelBlock;
    private GUIStyle m_InfoLabelUpgrade;
    private GUIStyle m_IconStyle;
    private GUIStyle m_PriceOKStyle;
    private GUIStyle m_PriceKOStyle;
    private GUIStyle m_UpgradeBlock;
    private GUIStyle m_DarkScreen;

    private Rect m_AreaRect;
    private Rect m_AreaPocketRect;
    private Texture m_GoldCristal;
    private Texture m_BigGoldCristal;
    private float m_RatioScreen = 1.0f;

    private string m_TitleText;
    private string m_BuyText;
    private string m_BackText;

    private void Awake()
    {
        Instance = this;
    }

    private void OnEnable()
    {
        // Opening this screen removes the warehouse's second tutorial arrow if it still exists.
        if (Warehouse.Instance && Warehouse.Instance.m_TutoArrow2)
        {
            Destroy(Warehouse.Instance.m_TutoArrow2);
        }
    }

    protected override void Init()
    {
        base.Init();

        // Screens less than 1.4 times as tall as they are wide get a divisor of 1.3, which shrinks
        // everything drawn.
        if ((float)Screen.height / (float)Screen.width < 1.4f)
        {
            m_RatioScreen = 1.3f;
        }

        m_GUISkin = Resources.Load<GUISkin>("GUI Skins/SpaceSkin");
        m_AreaStyle = m_GUISkin.GetStyle("Box");
        m_ButtonStyle = m_GUISkin.GetStyle("Button");
        m_RedButtonStyle = m_GUISkin.GetStyle("RedButton");
        m_UpgradeGreenButtonStyle = m_GUISkin.GetStyle("UpgradeGreenButton");
        m_UpgradeGoldButtonStyle = m_GUISkin.GetStyle("UpgradeYellowButton");
        m_TextTitleStyle = m_GUISkin.GetStyle("TitleGun");
        m_UpgradeLevelBlock = m_GUISkin.GetStyle("UpgradeLevelBlock");
        m_UpgradedLevelBlock = m_GUISkin.GetStyle("UpgradedLevelBlock");
        m_UpgradingLevelBlock = m_GUISkin.GetStyle("UpgradingLevelBlock");
        m_InfoLabelUpgrade = m_GUISkin.GetStyle("InfoLabelUpgrade");
        m_IconStyle = m_GUISkin.GetStyle("Icon");
        m_PriceOKStyle = m_GUISkin.GetStyle("InfoLabelUpgradePriceOk");
        m_PriceKOStyle = m_GUISkin.GetStyle("InfoLabelUpgradePriceKo");
        m_UpgradeBlock = m_GUISkin.GetStyle("UpgradeBlock");
        m_DarkScreen = m_GUISkin.GetStyle("BlackScreen");

        // The pocket bar is 70 tall and 700 × ratio wide, with its top at 10% of the screen
        // height.
        m_AreaPocketRect = new Rect(0, Screen.height * 0.1f, 700 * m_RatioScreen, 70);
        // Height in the 700-unit GUI space: 90% of the screen, scaled by 700 / Screen.width and
        // the ratio, minus the pocket bar. On 1080×1920 with a ratio of 1, 1728 × 0.648 ≈ 1120,
        // minus 70 gives 1050.
        m_AreaRect = new Rect(0, 0, 700, Screen.height * 0.9f * (700.0f / Screen.width) * m_RatioScreen - m_AreaPocketRect.height);
        // Its bottom edge starts at the screen bottom in unscaled coordinates; the matrix in OnGUI
        // moves it.
        m_AreaRect.y = Screen.height - m_AreaRect.height;

        m_GoldCristal = Resources.Load<Texture>("Sprites/GUI/IconGoldCrystal32");
        m_BigGoldCristal = Resources.Load<Texture>("Sprites/Crystals/GoldCrystal");

        m_TitleText = LanguageManager.Instance.GetTextValue("Spaceship");
        m_BuyText = LanguageManager.Instance.GetTextValue("Buy");
        m_BackText = LanguageManager.Instance.GetTextValue("Back");

        // Registers at MENU priority, so the OnEvent methods below receive touches and can
        // invalidate them.
        InputManager.Instance.AddListener(this, InputManager.Priority.MENU);
    }

    protected override void Destroy()
    {
        base.Destroy();
        // Unregisters, so InputManager no longer calls a destroyed screen.
        InputManager.Instance.RemoveListener(this);
    }

    private void OnGUI()
    {
        // A dark backdrop from just below the pocket bar's top down to the screen bottom, drawn
        // before any matrix is set.
        GUILayout.BeginArea(new Rect(0, m_AreaPocketRect.y + 15, Screen.width, Screen.height - m_AreaPocketRect.y), m_DarkScreen);
        GUILayout.EndArea();

        // Maps 700 GUI units to the screen width, divided by the ratio; 1080 pixels wide gives
        // about 1.54.
        float scale = (Screen.width / 700.0f) / m_RatioScreen;
        // The translation keeps the pocket bar at the left edge and keeps its top at its unscaled
        // y after scaling: scale × y − (scale × y − y) = y.
        GUI.matrix = Matrix4x4.TRS(-new Vector3(m_AreaPocketRect.x * scale, m_AreaPocketRect.y * scale - m_AreaPocketRect.y), Quaternion.identity, Vector3.one * scale);
        if (GUI.Button(m_AreaPocketRect, new GUIContent(CrystalPocket.Gold.ToString(), m_BigGoldCristal), m_ButtonStyle))
        {
            // Opens the cash shop with -1 as the crystals needed, where the gold button below
            // passes a shortfall.
            OpenCashShop(-1);
        }

        // Centres the box horizontally and puts its top at the pocket bar's y plus the scaled
        // height of the bar, directly under it.
        GUI.matrix = Matrix4x4.TRS(-new Vector3((m_AreaRect.x + m_AreaRect.width * 0.5f) * scale - Screen.width * 0.5f, (m_AreaRect.y - m_AreaPocketRect.height) * scale - m_AreaPocketRect.y), Quaternion.identity, Vector3.one * scale);
        GUILayout.BeginArea(m_AreaRect, m_AreaStyle);

        GUILayout.TextArea(m_TitleText, m_TextTitleStyle);

        // Trees are read from the current ship every frame, so a change of ship shows at once.
        foreach (UpgradeTree upgradeTree in Player.Instance.Spaceship.m_UpgradeTrees)
        {
            GUIUpgradeTree(upgradeTree);
        }

        GUILayout.FlexibleSpace();

        if (GUIButton(m_BackText, m_RedButtonStyle))
        {
            SoundManager.PlaySound("Sounds/click1");
            enabled = false;
            // Back hands control to GunShop and Warehouse and saves everything, so started
            // upgrades and gold spent are kept.
            GunShop.Instance.m_IsShowMainMenu = true;
            GunShop.Instance.Renable();
            Warehouse.Instance.Renable();
            Saver.SaveAll();
        }

        GUILayout.EndArea();
        GUI.matrix = Matrix4x4.identity;
    }

    private void GUIUpgradeTree(UpgradeTree upgradeTree)
    {
        int numUpgrades = upgradeTree.UpgradeCount();
        int curUpgrade = upgradeTree.CurrentUpgrade();

        GUILayout.BeginVertical(m_UpgradeBlock);
        GUILayout.BeginHorizontal();
        // Tapping the tree's name adds an InfoGUI showing its name and its ToString text.
        if (GUIButton(upgradeTree.Name, m_InfoLabelUpgrade))
        {
            InfoGUI infoBox = gameObject.AddComponent<InfoGUI>();
            infoBox.m_Title = upgradeTree.Name;
            infoBox.m_Content = upgradeTree.ToString();
            infoBox.m_IsVisible = true;
        }

        GUILayout.BeginVertical();
        GUILayout.BeginHorizontal();
        for (int i = 1; i <= numUpgrades; ++i)
        {
            // Example: with 5 levels and curUpgrade 3, blocks 1 and 2 are upgraded, 3 is in
            // progress, and 4 and 5 are not yet reached.
            GUILayout.Label(i.ToString(), (i < curUpgrade) ? m_UpgradedLevelBlock : ((i == curUpgrade) ? m_UpgradingLevelBlock : m_UpgradeLevelBlock));
        }
        GUILayout.EndHorizontal();

        // curUpgrade past the last level means every level is done, so MAX is shown instead of a
        // price.
        if (curUpgrade <= numUpgrades)
        {
            GUILayout.BeginHorizontal();
            // The price takes the OK or KO style depending on whether the pocket holds enough
            // gold.
            GUILayout.Label(upgradeTree.GetPrice().Gold.ToString(), upgradeTree.GetPrice().IsAffordable() ? m_PriceOKStyle : m_PriceKOStyle);
            GUILayout.Label(m_GoldCristal, m_IconStyle);
            if (upgradeTree.IsUpgrading)
            {
                float timeLeft = upgradeTree.GetTimeLeftUpgrading();
                // Time left as mm:ss; 125.7 s shows as "02:05".
                if (GUIButton(((int)timeLeft / 60).ToString("00") + ":" + ((int)timeLeft % 60).ToString("00"), m_UpgradeGreenButtonStyle))
                {
                    OpenWaitBuilding(upgradeTree, timeLeft);
                }
            }
            else if (upgradeTree.CanUpgrade())
            {
                if (GUIButton(m_BuyText, m_UpgradeGreenButtonStyle))
                {
                    // The wait box gets the upgrade's full duration, read before StartUpgrade
                    // begins the upgrade.
                    OpenWaitBuilding(upgradeTree, upgradeTree.GetTimeUpgrading());
                    upgradeTree.StartUpgrade();
                }
            }
            else if (GUIButton(m_BuyText, m_UpgradeGoldButtonStyle))
            {
                // Opens the cash shop with the shortfall: a price of 300 with 120 in the pocket
                // passes 180.
                OpenCashShop(upgradeTree.GetPrice().Gold - CrystalPocket.Gold);
            }
            GUILayout.EndHorizontal();
        }
        else
        {
            GUILayout.Label("MAX", m_InfoLabelUpgrade);
        }
        GUILayout.EndVertical();
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
    }

    private void OpenWaitBuilding(UpgradeTree upgradeTree, float time)
    {
        SoundManager.PlaySound("Sounds/button");
        // The wait box is a component added to this object, holding the time and the tree it
        // counts down for.
        WaitBuildingGUI upgradeBox = gameObject.AddComponent<WaitBuildingGUI>();
        upgradeBox.m_TimeToWait = time;
        upgradeBox.m_UpgradeTree = upgradeTree;
    }

    private void OpenCashShop(int needed)
    {
        SoundManager.PlaySound("Sounds/click1");
        // Disables this screen and makes the cash shop return to it through m_PreviousUI.
        enabled = false;
        NewCashShop.Instance.m_PreviousUI = this;
        NewCashShop.Instance.m_CrystalNeeded = needed;
        NewCashShop.Instance.Show(true);
    }

    private bool GUIButton(string text, GUIStyle style)
    {
        // While any of these boxes is open, the button is drawn as a label and cannot be pressed.
        if ((WaitBuildingGUI.Instance && WaitBuildingGUI.Instance.m_IsVisible) || (InfoGUI.Instance && InfoGUI.Instance.m_IsVisible) || PopupGUI.Instance || RateMeGUI.Instance)
        {
            GUILayout.Label(text, style);
            return false;
        }
        return GUILayout.Button(text, style);
    }

    public override void OnEventBegin(ActionEvent action)
    {
        base.OnEventBegin(action);
        if (enabled)
        {
            // While enabled, every touch is invalidated so the guns underneath get none of it;
            // once disabled, touches pass through.
            action.Invalidate();
        }
    }

    public override void OnEventUpdate(ActionEvent action)
    {
        base.OnEventUpdate(action);
        if (enabled)
        {
            action.Invalidate();
        }
    }

    public override void OnEventEnd(ActionEvent action)
    {
        base.OnEventEnd(action);
        if (enabled)
        {
            action.Invalidate();
        }
    }
}
