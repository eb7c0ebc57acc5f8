/*
 * Modal panel shown while an upgrade builds. It counts m_TimeToWait down, slides in from the right
 * over k_Time seconds, and offers to finish at once by paying crystals, watching a rewarded video
 * or buying the no-ads pack. Each paid path and the countdown reaching zero call
 * m_UpgradeTree.EndUpgrade and reset m_Time with m_IsComing false. Update then slides the panel
 * out to the left and destroys the component. m_ButtonLocker disables every button after the first
 * press. As a menu-priority input listener, the panel also invalidates left-mouse presses.
 */
using UnityEngine;
using SmartLocalization;
using System;

public class WaitBuildingGUI : BaseScript
{
    public float m_TimeToWait = 30;
    private GUISkin m_GUISkin;

    private GUIStyle m_AreaStyle;
    private GUIStyle m_ButtonStyle;
    private GUIStyle m_TimeButtonStyle;
    private GUIStyle m_GreenButtonStyle;
    private GUIStyle m_RedButtonStyle;
    private GUIStyle m_WatchThisButtonStyle;
    private GUIStyle m_NoAdsButtonStyle;

    private GUIStyle m_TitleStyle;
    private GUIStyle m_Text;
    private GUIStyle m_ClockText;
    private GUIStyle m_ClockIntermedText;
    private GUIStyle m_DarkScreen;
    private GUIStyle m_TextCash;

    private Texture m_Crystal = null;
    private Texture m_Clock = null;

    private Rect m_AreaRect;
    /// <summary>
    /// Duration, in seconds, of the slide in or out.
    /// </summary>
    private float k_Time = 0.5f;

    private float m_PosX;
    /// <summary>
    /// Off-screen slide distance: half the screen width but at least 600. Init later scales it by
    /// m_RatioScreen.
    /// </summary>
    private float m_DecalDist = Mathf.Max(Screen.width * 0.5f, 600);
    /// <summary>
    /// Elapsed time of the current slide; resetting it to 0 starts a new slide.
    /// </summary>
    private float m_Time;
    /// <summary>
    /// True while sliding in and false once closing, which selects the slide direction.
    /// </summary>
    private bool m_IsComing = true;
    public bool m_IsVisible;
    private string m_Title;
    private string m_Content;
    private string m_OrText;
    private string m_WatchThisText;
    private string m_PayText;


    public UpgradeTree m_UpgradeTree;
    /// <summary>
    /// Set by any button press so the remaining buttons render as labels and only one action runs.
    /// </summary>
    public bool m_ButtonLocker;
    private bool m_IsClicked = false;
    /// <summary>
    /// Divisor of the GUI scale. It is 1.3 on wider screens, so the panel is drawn smaller there.
    /// </summary>
    float m_RatioScreen = 1.0f;

    public static WaitBuildingGUI Instance;

    private void Awake()
    {
        Instance = this;
    }

    protected override void Init()
    {
        base.Init();
        m_ButtonLocker = false;

        // A height-to-width ratio under 1.4 selects the 1.3 divisor, e.g. 1536 wide by 2048 tall
        // gives about 1.33.
        float ratioScreen = (float)Screen.height / (float)Screen.width;

        if (ratioScreen < 1.4f) //iPADs
        {
            m_RatioScreen = 1.3f;
        }

        InputManager.Instance.AddListener(this, InputManager.Priority.MENU);
        m_GUISkin = Resources.Load<GUISkin>("GUI Skins/SpaceSkin");

        UpdateStyles();
        UpdateRects();
        if (!Saver.CashShopData.Instance.m_IsAdsActive)
        {
            Destroy(this);
        }

        m_DecalDist *= m_RatioScreen;

        m_IsVisible = true;
        m_Time = 0;
        // Starts the panel one full slide distance to the right, and Update then eases it back to
        // the centre.
        m_PosX = m_DecalDist;
        m_AreaRect.x += m_PosX;

        m_Title = SmartLocalization.LanguageManager.Instance.GetTextValue("Upgrading");
        m_Content = SmartLocalization.LanguageManager.Instance.GetTextValue("WaitUpgrading");
        m_OrText = SmartLocalization.LanguageManager.Instance.GetTextValue("Or");
        m_WatchThisText = SmartLocalization.LanguageManager.Instance.GetTextValue("WatchThis");
        m_PayText = SmartLocalization.LanguageManager.Instance.GetTextValue("Pay");

        m_Crystal = Resources.Load<Texture>("Sprites/Crystals/GoldCrystal");
        m_Clock = Resources.Load<Texture>("Sprites/GUI/WhiteClock");

        // Ad completion reports arrive in UnityAdsVideoCompleted.
        UnityAds.setVideoCompletedDelegate(UnityAdsVideoCompleted);

        IAP.init("YOUR_GOOGLE_PLAY_LICENSE_KEY");

        GoogleUniversalAnalytics.Instance.sendAppScreenHit("WaitBuilding");
    }

    /// <summary>
    /// Unregisters the input listener added in Init.
    /// </summary>
    protected override void Destroy()
    {
        base.Destroy();
        InputManager.Instance.RemoveListener(this);
    }

    /// <summary>
    /// Draws the remaining time as a clock button; for example, 75.4 s shows 01:15. Pressing it
    /// only dismisses the panel and does not call EndUpgrade.
    /// </summary>
    private void GetTimeLeft()
    {
        int minutes = (int)(m_TimeToWait / 60.0f);
        int seconds = (int)(m_TimeToWait % 60.0f);

        GUIContent content = new GUIContent(" " + minutes.ToString("00") + ":" + seconds.ToString("00"), m_Clock);

        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();

        if (GUIButton(content, m_TimeButtonStyle, GUILayout.MinWidth(350)))
        {
            m_ButtonLocker = true;
            CloseWaitBuildingGUI();
        }

        GUILayout.FlexibleSpace();

        GUILayout.EndHorizontal();
    }

    private void UpdateStyles()
    {
        m_AreaStyle = m_GUISkin.GetStyle("Box");
        m_ButtonStyle = m_GUISkin.GetStyle("Button");
        // These two styles are copied so the localized backgrounds set below do not alter the
        // shared skin styles.
        m_WatchThisButtonStyle = new GUIStyle(m_GUISkin.GetStyle("WatchThisButton"));
        m_NoAdsButtonStyle = new GUIStyle(m_GUISkin.GetStyle("CashShopNoAds"));
        m_RedButtonStyle = m_GUISkin.GetStyle("RedButton");
        m_TitleStyle = m_GUISkin.GetStyle("TitleGun");
        m_Text = m_GUISkin.GetStyle("BasicText");
        m_ClockText = m_GUISkin.GetStyle("ClockText");
        m_ClockIntermedText = m_GUISkin.GetStyle("ClockIntermedText");
        m_DarkScreen = m_GUISkin.GetStyle("DarkScreen");
        m_TextCash = m_GUISkin.GetStyle("CashPrice");
        m_TimeButtonStyle = m_GUISkin.GetStyle("TimeButton");
        m_GreenButtonStyle = m_GUISkin.GetStyle("GreenButton");

        m_WatchThisButtonStyle.normal.background = Resources.Load<Texture2D>(SmartLocalization.LanguageManager.Instance.GetTextValue("CashShopVideoButton"));

        m_NoAdsButtonStyle.normal.background = Resources.Load<Texture2D>(SmartLocalization.LanguageManager.Instance.GetTextValue("CashShopNoAdsPack"));
    }

    /// <summary>
    /// Centres a fixed 500 by 700 panel in screen coordinates; GUI.matrix applies the scaling
    /// later.
    /// </summary>
    private void UpdateRects()
    {
        m_AreaRect = new Rect(0, 0, 500, 700);

        m_AreaRect.x = Screen.width * 0.5f - m_AreaRect.width * 0.5f;
        m_AreaRect.y = Screen.height * 0.5f - m_AreaRect.height * 0.5f;
    }

    private void Update()
    {
        if (!m_IsVisible)
        {
            return;
        }

        // Clamping to zero makes the equality test reliable and stops it firing again, because the
        // outer check then fails. Reaching zero ends the upgrade and starts the slide out.
        if (m_TimeToWait > 0.0f)
        {
            m_TimeToWait -= Time.deltaTime;
            m_TimeToWait = Mathf.Max(0, m_TimeToWait);

            if (m_TimeToWait == 0.0f)
            {
                m_IsComing = false;
                m_Time = 0.0f;
                m_UpgradeTree.EndUpgrade();
            }
        }

        // SmoothStep eases the position over k_Time. Sliding in goes from m_DecalDist to 0, and
        // sliding out goes from 0 to minus m_DecalDist; at ratio 0.5 the panel is halfway.
        if (m_Time < k_Time)
        {
            m_Time += Time.deltaTime;
            float ratio = m_Time / k_Time;

            if (m_IsComing)
            {
                m_PosX = Mathf.SmoothStep(m_DecalDist, 0, ratio);
            }
            else
            {
                m_PosX = Mathf.SmoothStep(0, -m_DecalDist, ratio);
            }

            m_AreaRect.x = Screen.width * 0.5f - m_AreaRect.width * 0.5f;
            m_AreaRect.x += m_PosX;

            // The component removes itself only after the outgoing slide finishes.
            if (ratio >= 1.0f && !m_IsComing)
            {
                Destroy(this);
            }
        }
    }

    private void OnGUI()
    {
        if (!m_IsVisible)
        {
            return;
        }

        // Yields to any open popup, so purchase dialogs are drawn without the panel.
        if(PopupGUI.Instance != null)
        {
            return;
        }

        GUI.depth = 100;

        // An oversized dimmed backdrop with an invisible full-area button absorbs clicks outside
        // the panel.
        GUILayout.BeginArea(new Rect(0, 0, Screen.width + 100, Screen.height + 100), m_DarkScreen);
        GUILayout.Button(string.Empty, GUIStyle.none);
        GUILayout.EndArea();

        // Scales by Screen.width / 500 / m_RatioScreen so the 500-unit panel spans the screen
        // width, e.g. 1000 pixels gives scale 2. The translation puts the unshifted panel centre
        // on the screen centre, leaving m_PosX as the slide offset.
        GUI.matrix = Matrix4x4.TRS(-new Vector3(((m_AreaRect.x - m_PosX) + m_AreaRect.width * 0.5f) * (Screen.width / 500.0f) / m_RatioScreen - Screen.width * 0.5f,
                                                     ((m_AreaRect.y) + m_AreaRect.height * 0.5f) * (Screen.width / 500.0f) / m_RatioScreen - Screen.height * 0.5f), Quaternion.identity, Vector3.one * (Screen.width / 500.0f) / m_RatioScreen);
        GUILayout.BeginArea(m_AreaRect, m_AreaStyle);

        GUILayout.Label(m_Title, m_TitleStyle);

        GUILayout.FlexibleSpace();

        GUILayout.TextArea(m_Content, m_Text);

        GetTimeLeft();

        GUILayout.FlexibleSpace();

        // Crystal price is one per full 5 s left, plus one. For example, 30 s costs 7 and 4.9 s
        // costs 1.
        int price = (int)(m_TimeToWait / 5.0f) + 1;

        GUILayout.TextArea(m_OrText, m_Text);

        GUIContent payPrice = new GUIContent();
        payPrice.text = " " + m_PayText + " " + price.ToString();
        payPrice.image = m_Crystal;

        GUILayout.BeginHorizontal();

        GUILayout.FlexibleSpace();

        // An unaffordable price is shown as a red label instead of a button.
        if (price <= CrystalPocket.Gold)
        {
            if (GUIButton(payPrice, m_ButtonStyle, GUILayout.MinWidth(350)))
            {
                m_ButtonLocker = true;
                CrystalPocket.Gold -= price;
                CloseWaitBuildingGUI();
                m_UpgradeTree.EndUpgrade();
                GoogleUniversalAnalytics.Instance.sendEventHit("WaitBuilding", "PayCrytals", "price", price);
            }
        }
        else
        {
            GUILayout.Label(payPrice, m_RedButtonStyle, GUILayout.MinWidth(350));
        }

        GUILayout.FlexibleSpace();

        GUILayout.EndHorizontal();

        GUILayout.FlexibleSpace();

        // The video option appears in the editor or when an ad can be shown. In the editor,
        // pressing it acts as a completed view at once.
        if (Application.isEditor || ( UnityAds.canShowAds() && UnityAds.canShow()))
        {
            GUILayout.TextArea(m_OrText, m_Text);

            GUILayout.BeginHorizontal();

            GUILayout.FlexibleSpace();

            if (GUIButton(string.Empty, m_WatchThisButtonStyle))
            {
                m_ButtonLocker = true;
                SoundManager.PlaySound("Sounds/click1", 1.0f);
                if (!Application.isEditor)
                {
                    GoogleUniversalAnalytics.Instance.sendEventHit("WaitBuilding", "WatchVideo");
                    // The upgrade ends later in UnityAdsVideoCompleted, and only if the video is
                    // not skipped.
                    UnityAds.show("YOUR_UNITYADS_ZONE_ID", "default");
                }
                else
                {
                    CloseWaitBuildingGUI();
                    m_UpgradeTree.EndUpgrade();
                }
            }

            GUILayout.FlexibleSpace();

            GUILayout.EndHorizontal();
        }

        GUILayout.TextArea(m_OrText, m_Text);

        GUILayout.BeginHorizontal();

        GUILayout.FlexibleSpace();

        GUILayout.Space(70.0f);

        if (GUIButton(string.Empty, m_NoAdsButtonStyle))
        {
            m_ButtonLocker = true;

            // Either no-ads identifier matches. A null result leads to an error popup in
            // completionHandler.
            IAPProduct product = CashShopGUI.m_Products.Find(p => p.productId == "sonoflight.noadspack" || p.productId == "sonoflight.noadspack2");
            completionHandler(product);
        }


        GUILayout.FlexibleSpace();

        GUILayout.EndHorizontal();

        GUILayout.EndArea();

        GUI.depth = 0;

        GUI.matrix = Matrix4x4.identity;
    }

    /// <summary>
    /// Opens a buy-or-cancel popup for the product. The title is cut before the first parenthesis
    /// and the space before it, so 'Pack (App)' becomes 'Pack'; with no parenthesis, or one at
    /// index 0, the whole title is kept.
    /// </summary>
    public void completionHandler(IAPProduct product)
    {
        if (product == null)
        {
            ShowErrorPurchasePopup("Unknow error");
        }
        else
        {
            SoundManager.PlaySound("Sounds/click1", 1.0f);
            PopupGUI popup = gameObject.AddComponent<PopupGUI>();

            int index = product.title.IndexOf('(');

            if (index > 0)
            {
                popup.m_Title = product.title.Substring(0, index - 1);
            }
            else
            {
                popup.m_Title = product.title;
            }

            popup.m_Content = product.description;
            popup.m_PopUpStyle = PopupGUI.pupupStyle.BUY_CANCEL;
            popup.m_Product = product;
            popup.m_Price = product.price;

            if (product.productId == "sonoflight.supportpack")
            {
                popup.m_Texture = Resources.Load<Texture>("Sprites/GUI/SkinOverview");
            }

            // The popup's answer is routed to OnPurshaseClose.
            popup.OnPopUpCloseEvent += new PopupGUI.OnPopUpClose(OnPurshaseClose);
        }
    }

    /// <summary>
    /// A buy answer on a no-ads product starts the purchase, and a buy on any other product does
    /// nothing. Non-buy answers are reported as cancels.
    /// </summary>
    private void OnPurshaseClose(PopupGUI sender, PopupGUI.pupupAnswer answer)
    {
        if (sender == null || sender.m_Product == null)
        {
            return;
        }

        if (answer == PopupGUI.pupupAnswer.BUY)
        {
            if (sender.m_Product.productId == "sonoflight.noadspack" || sender.m_Product.productId == "sonoflight.noadspack2")
            {
                BuyNoAdsPack();
            }
        }
        else
        {
            GoogleUniversalAnalytics.Instance.sendEventHit("Cashshop", "BuyCancel", sender.m_Product.title);
        }
    }

    /// <summary>
    /// Buys the first no-ads identifier as a non-consumable. On success it closes the panel, ends
    /// the upgrade and confirms; on failure it shows the store's error text.
    /// </summary>
    private void BuyNoAdsPack()
    {
        string productId = "sonoflight.noadspack";

        GoogleUniversalAnalytics.Instance.sendEventHit("CashShop", "NoAdsPackVisit");

        IAP.purchaseNonconsumableProduct(productId, (bool didSucceed, string error) =>
        {
            Debug.Log("purchasing product " + productId + " result: " + didSucceed);

            if (!didSucceed)
            {
                ShowErrorPurchasePopup(error);
            }
            else
            {
                GoogleUniversalAnalytics.Instance.sendEventHit("WaitBuilding", "NoAdsPackBought");

                CloseWaitBuildingGUI();
                m_UpgradeTree.EndUpgrade();
                ShowSuccessPurchasePopup();
            }
        });
    }

    private void ShowSuccessPurchasePopup()
    {
        PopupGUI popup = gameObject.AddComponent<PopupGUI>();
        popup.m_Title = LanguageManager.Instance.GetTextValue("PurchaseSuccess");
        popup.m_Content = LanguageManager.Instance.GetTextValue("PurchaseSuccessDesc");
        popup.m_PopUpStyle = PopupGUI.pupupStyle.OK;
    }

    private void ShowErrorPurchasePopup(string error)
    {
        PopupGUI popup = gameObject.AddComponent<PopupGUI>();
        popup.m_Title = LanguageManager.Instance.GetTextValue("PurchaseFailure");
        popup.m_Content = error;
        popup.m_PopUpStyle = PopupGUI.pupupStyle.OK;
    }

    /// <summary>
    /// Substitutes the price for '@' in the localized money template.
    /// </summary>
    private string GetPrice(float price)
    {
        string money = LanguageManager.Instance.GetTextValue("Money");
        money = money.Replace("@", price.ToString());

        return money;
    }



    /// <summary>
    /// A skipped video leaves the panel open and the upgrade running.
    /// </summary>
    public void UnityAdsVideoCompleted(string rewardItemKey, bool skipped)
    {
        if (!skipped)
        {
            // This would happen if the user watch the entire ad
            GoogleUniversalAnalytics.Instance.sendEventHit("WaitBuilding", "WatchVideoCompleted");
            CloseWaitBuildingGUI();
            m_UpgradeTree.EndUpgrade();
        }
    }

    /// <summary>
    /// Restarting m_Time with m_IsComing false makes Update play the slide-out and then destroy the
    /// component.
    /// </summary>
    private void CloseWaitBuildingGUI()
    {
        m_Time = 0;
        m_IsComing = false;
    }

    /// <summary>
    /// A left press is marked and invalidated at its start, so its update and end events are
    /// invalidated too. Presses that began before this listener saw them are left alone.
    /// </summary>
    public override void OnEventBegin(ActionEvent action)
    {
        base.OnEventBegin(action);

        if (action.Action == InputManager.Action.MOUSE_LEFT)
        {
            m_IsClicked = true;
            action.Invalidate();
        }
    }

    public override void OnEventUpdate(ActionEvent action)
    {
        base.OnEventUpdate(action);

        if (action.Action == InputManager.Action.MOUSE_LEFT && m_IsClicked)
        {
            action.Invalidate();
        }
    }

    public override void OnEventEnd(ActionEvent action)
    {
        base.OnEventEnd(action);

        if (action.Action == InputManager.Action.MOUSE_LEFT && m_IsClicked)
        {
            action.Invalidate();
            m_IsClicked = false;
        }
    }

    /// <summary>
    /// All three overloads draw an inert label instead of a button while an info panel is visible,
    /// while a popup or rating prompt exists, or after a button was already pressed.
    /// </summary>
    private bool GUIButton(string text, GUIStyle style, GUILayoutOption options)
    {
        if ((InfoGUI.Instance && InfoGUI.Instance.m_IsVisible) || PopupGUI.Instance || RateMeGUI.Instance || m_ButtonLocker)
        {
            GUILayout.Label(text, style, options);
            return false;
        }

        return GUILayout.Button(text, style, options);
    }

    private bool GUIButton(string text, GUIStyle style)
    {
        if ((InfoGUI.Instance && InfoGUI.Instance.m_IsVisible) || PopupGUI.Instance || RateMeGUI.Instance || m_ButtonLocker)
        {
            GUILayout.Label(text, style);
            return false;
        }

        return GUILayout.Button(text, style);
    }

    private bool GUIButton(GUIContent content, GUIStyle style, GUILayoutOption options)
    {
        if ((InfoGUI.Instance && InfoGUI.Instance.m_IsVisible) || PopupGUI.Instance || RateMeGUI.Instance || m_ButtonLocker)
        {
            GUILayout.Label(content, style, options);
            return false;
        }

        return GUILayout.Button(content, style, options);
    }
}
