/*
 * Draws an upgrade screen for one gun with Unity's immediate-mode GUI: a crystal balance button at
 * the top, then the gun's upgrade trees, its nanotechnology bonuses, and sell and back buttons.
 * Init loads the skin, styles, rects, textures and localized texts and registers with
 * InputManager, after which OnGUI redraws the whole screen every frame. Layout is authored on a
 * 700-unit-wide canvas and scaled to the screen through GUI.matrix, which is reset to identity
 * after each scaled section. Clickable controls go through GUIButton, which shows them as inert
 * labels while a dialog is open. Prices are in gold crystals, and a shortfall opens the cash shop
 * with the missing amount.
 */
using UnityEngine;
using SmartLocalization;

public class UpgradeGunGUI : BaseScript
{
	/// <summary>
	/// Set in Awake and cleared in Destroy, so other code sees null once this screen is gone.
	/// </summary>
	public static UpgradeGunGUI Instance;
	/// <summary>
	/// Must be assigned before Init runs, because Init reads its name for the analytics event.
	/// </summary>
	public Gun m_Gun;
	
	private GUISkin m_GUISkin;
	private GUIStyle m_AreaStyle;
	private GUIStyle m_ButtonStyle;
	private GUIStyle m_ButtonOffStyle;
	private GUIStyle m_GreenButtonStyle;
	private GUIStyle m_GoldButtonStyle;
	private GUIStyle m_UpgradeGreenButtonStyle;
	private GUIStyle m_RedButtonStyle;
	private GUIStyle m_SellRedButtonStyle;
	private GUIStyle m_UpgradeGoldButtonStyle;
	private GUIStyle m_TextTitleStyle;	
	private GUIStyle m_UpgradeLevelBlock;
	private GUIStyle m_UpgradedLevelBlock;
	private GUIStyle m_UpgradingLevelBlock;
	private GUIStyle m_InfoLabelUpgrade;
	private GUIStyle m_IconStyle;
	private GUIStyle m_Icon2Style;
	private GUIStyle m_PriceOKStyle;
	private GUIStyle m_PriceKOStyle;
	private GUIStyle m_PriceStyle;
	private GUIStyle m_PocketStyle;
	private GUIStyle m_UpgradeBlock;
	private GUIStyle m_UpgradePriceBlock;
	private GUIStyle m_DarkScreen;
	private GUIStyle m_BonusFrame;
	private GUIStyle m_BonusArrow;
	private GUIStyle m_BonusCross;
	private GUIStyle m_BonusTextStyle;
	private GUIStyle m_BonusTitleStyle;

	private Rect m_AreaRect;
	private Rect m_AreaPocketRect;
	private Texture m_GoldCristal;
	private Texture m_BigGoldCristal;
	private Texture m_NanoLogo;

	/// <summary>
	/// Set true at the end of Init's setup; until then OnGUI draws nothing.
	/// </summary>
	private bool m_IsDisplayed;
	/// <summary>
	/// Extra factor applied to the 700-unit canvas; it stays 1 on tall screens and becomes 1.3 on
	/// wider ones (see Init).
	/// </summary>
	private float m_RatioScreen = 1.0f;
	
	private string m_BuyText;
	private string m_BackText;
	private string m_SellText;
	private string m_NanotechnologyText;

	/// <summary>
	/// Index of the nanotechnology whose removal popup is open, read back in OnPopUpCloseRemoveNano
	/// because the popup callback does not carry it.
	/// </summary>
	private int m_IdxNano;

	private void Awake ()
	{
		Instance = this;
	}
	
	protected override void Init ()
	{
		base.Init ();

		// Height divided by width: a 1080x1920 portrait screen gives 1.78 and keeps the factor at
		// 1, while 768x1024 gives 1.33 and gets 1.3.
		float rs = (float)Screen.height / (float)Screen.width;
		if(rs < 1.4f)
		{
			m_RatioScreen = 1.3f;
		}

		m_GUISkin = Resources.Load<GUISkin>("GUI Skins/SpaceSkin");

		UpdateStyles();
		UpdateRects();
		
		InputManager.Instance.AddListener(this, InputManager.Priority.MENU);
		m_IsDisplayed = true;
		
		m_GoldCristal = Resources.Load<Texture>("Sprites/GUI/IconGoldCrystal32");
		m_BigGoldCristal = Resources.Load<Texture>("Sprites/Crystals/GoldCrystal");
		m_NanoLogo = Resources.Load<Texture>("Sprites/GUI/NewGUI/molecule");

		m_BuyText = LanguageManager.Instance.GetTextValue("Buy");
		m_BackText = LanguageManager.Instance.GetTextValue("Back");
		m_SellText = LanguageManager.Instance.GetTextValue("Sell");
		m_NanotechnologyText = LanguageManager.Instance.GetTextValue("Nanotechnology");

		GoogleUniversalAnalytics.Instance.sendEventHit("UpgradeGun", "Visit", m_Gun.m_NameGun, -1);
	}

	private void UpdateRects()
	{
		// Pocket bar in canvas units: its top sits at 20% of the screen height, it is 70 units
		// tall, and its width is 700 times the ratio.
		m_AreaPocketRect = new Rect(0, Screen.height*0.2f, 700, 70);
		m_AreaPocketRect.width *= m_RatioScreen;

		// Height is 80% of the screen height converted to canvas units by 700/Screen.width, times
		// the ratio, minus the pocket bar; for 1080x1920 with ratio 1 this is 1536*0.648-70, about
		// 926.
		m_AreaRect = new Rect(0, m_AreaPocketRect.height, 700, Screen.height * 0.8f * (700.0f / Screen.width) * m_RatioScreen-m_AreaPocketRect.height );
		m_AreaRect.x = 0;
		// Bottom-anchors the area in canvas coordinates; OnGUI's translation relies on this y.
		m_AreaRect.y = Screen.height-m_AreaRect.height;
	}
	
	private void UpdateStyles()
	{
		m_AreaStyle 					= m_GUISkin.GetStyle("Box");
		m_ButtonStyle 					= m_GUISkin.GetStyle("Button");
		m_ButtonOffStyle 				= m_GUISkin.GetStyle("ButtonOff");
		m_UpgradeGreenButtonStyle 		= m_GUISkin.GetStyle("UpgradeGreenButton");
		m_GreenButtonStyle 				= m_GUISkin.GetStyle("GreenButton");
		m_GoldButtonStyle 				= m_GUISkin.GetStyle("YellowButton");
		m_RedButtonStyle 				= m_GUISkin.GetStyle("RedButton");
		m_UpgradeGoldButtonStyle 		= m_GUISkin.GetStyle("UpgradeYellowButton");
		m_TextTitleStyle 				= m_GUISkin.GetStyle("TitleGun");
		m_UpgradeLevelBlock 			= m_GUISkin.GetStyle("UpgradeLevelBlock");
		m_UpgradedLevelBlock 			= m_GUISkin.GetStyle("UpgradedLevelBlock");
		m_UpgradingLevelBlock 			= m_GUISkin.GetStyle("UpgradingLevelBlock");
		m_InfoLabelUpgrade 				= m_GUISkin.GetStyle("InfoLabelUpgrade");
		m_IconStyle 					= m_GUISkin.GetStyle("Icon");
		m_Icon2Style 					= m_GUISkin.GetStyle("Icon2");
		m_PriceOKStyle 					= m_GUISkin.GetStyle("InfoLabelUpgradePriceOk");
		m_PriceKOStyle 					= m_GUISkin.GetStyle("InfoLabelUpgradePriceKo");
		m_PriceStyle 					= m_GUISkin.GetStyle("InfoLabelPrice");
		m_PocketStyle 					= m_GUISkin.GetStyle("InfoLabelPocket");
		m_UpgradeBlock 					= m_GUISkin.GetStyle("UpgradeBlock");
		m_UpgradePriceBlock 			= m_GUISkin.GetStyle("UpgradePriceBlock");
		m_DarkScreen 					= m_GUISkin.GetStyle("BlackScreen");
		m_BonusFrame 					= m_GUISkin.GetStyle("BonusFrame");
		m_BonusArrow 					= m_GUISkin.GetStyle("BonusArrow");
		m_BonusCross 					= m_GUISkin.GetStyle("BonusCross");
		m_BonusTextStyle 				= m_GUISkin.GetStyle("BonusText");
		m_BonusTitleStyle 				= m_GUISkin.GetStyle("BonusTitle");

		// A copy, so the extra margins do not change the shared RedButton style that the Back
		// button still uses.
		m_SellRedButtonStyle			= new GUIStyle(m_RedButtonStyle);
		m_SellRedButtonStyle.margin.top = m_SellRedButtonStyle.margin.bottom = 20;
	}
	
	protected override void Destroy()
	{
		base.Destroy();

		Instance = null;
		InputManager.Instance.RemoveListener(this);
	}
	
	private void OnGUI ()
	{
		if(!m_IsDisplayed) {
			return;
		}
		// Unscaled darkening backdrop from just below the pocket bar's top to the bottom of the
		// screen; the empty area only paints its style.
		GUILayout.BeginArea(new Rect(0, m_AreaPocketRect.y+15, Screen.width, Screen.height-m_AreaPocketRect.y), m_DarkScreen);
		GUILayout.EndArea();

		// PocketGUI sets and then resets its own matrix, so it has to run before the main area's
		// matrix is applied.
		PocketGUI();

		// Scale is Screen.width/700 divided by the ratio; the translation centers the area
		// horizontally and places its top at the pocket bar's screen y plus the scaled bar height,
		// i.e. just under the bar.
		GUI.matrix = Matrix4x4.TRS(-new Vector3((m_AreaRect.x + m_AreaRect.width * 0.5f) * (Screen.width / 700.0f) / m_RatioScreen - Screen.width * 0.5f, (m_AreaRect.y-m_AreaPocketRect.height) * (Screen.width / 700.0f) / m_RatioScreen  - m_AreaPocketRect.y), Quaternion.identity, Vector3.one * (Screen.width / 700.0f) / m_RatioScreen);
		GUILayout.BeginArea(m_AreaRect, m_AreaStyle);

		GUILayout.TextArea(LanguageManager.Instance.GetTextValue(m_Gun.m_NameGun), m_TextTitleStyle);
		
		if(m_Gun.m_UpgradeTrees!= null) {
			foreach(UpgradeTree upgradeTree in m_Gun.m_UpgradeTrees) {
				GUIUpgradeTree(upgradeTree);
			}
		}

		GUIBonus();

		GUILayout.FlexibleSpace();


		// Only opens a yes/no confirmation; the sale itself happens in OnPopUpClose.
		if( GUIButton(m_SellText + " (" + m_Gun.GetSellPrice().Gold + ")", m_SellRedButtonStyle, GUILayout.MinWidth(100)) ) {
			GoogleUniversalAnalytics.Instance.sendEventHit("UpgradeGun", "Sell", m_Gun.m_NameGun, -1);
			SoundManager.PlaySound("Sounds/click1");
			PopupGUI popUp = gameObject.AddComponent<PopupGUI>();
			popUp.m_Title = m_SellText;
			popUp.m_Content = LanguageManager.Instance.GetTextValue("SellPrompt");
			popUp.m_PopUpStyle = PopupGUI.pupupStyle.YES_NO;
			popUp.OnPopUpCloseEvent += OnPopUpClose;
			
		}


		// Returns to the warehouse, passing false to Deactivate where the sell path passes true,
		// then saves.
		if( GUIButton(m_BackText, m_RedButtonStyle, GUILayout.MinWidth(100)) ) {
			SoundManager.PlaySound("Sounds/click1");
			Destroy(this);
			UpgradeShootTest.Instance.Deactivate(false);
			Warehouse.Instance.Activate();
			Saver.SaveAll();
		}

		GUILayout.EndArea();

		GUI.matrix = Matrix4x4.identity;
	}

	/// <summary>
	/// Lists installed nanotechnologies, each with a remove cross, then shows a buy button when a
	/// next nanotechnology has a price.
	/// </summary>
	private void GUIBonus()
	{
		GUILayout.BeginVertical(m_BonusFrame);
		
		GUILayout.BeginHorizontal();

			GUILayout.FlexibleSpace();
			GUILayout.Label(m_NanoLogo, m_BonusTitleStyle);
			GUILayout.Space(10);
			GUILayout.Label(m_NanotechnologyText, m_BonusTitleStyle);
			GUILayout.FlexibleSpace();
			GUILayout.Space(100);
		
		GUILayout.EndHorizontal();

		//Appliques visuels
		for(int i = 0; i < m_Gun.m_Nanotechnology.Count; ++i){
			Nanotechnology n = m_Gun.m_Nanotechnology[i];
			GUILayout.BeginHorizontal ();
			GUILayout.Label(GUIContent.none, m_BonusArrow);
			GUILayout.Label(n.ToString(), m_BonusTextStyle);
			if(GUILayout.Button(string.Empty, m_BonusCross) ){
				GoogleUniversalAnalytics.Instance.sendEventHit("UpgradeGun", "RemoveNano", n.ToString(), -1);
				SoundManager.PlaySound("Sounds/click1");
				PopupGUI popup = gameObject.AddComponent<PopupGUI>();
				popup.m_Title = LanguageManager.Instance.GetTextValue("RemoveNano");
				popup.m_Content = LanguageManager.Instance.GetTextValue("RemoveNanoPrompt").Replace("@", n.ToString());
				popup.m_PopUpStyle = PopupGUI.pupupStyle.CRYSTAL_CANCEL;
				// Half the price at this entry's position, using integer division: 40 gives 20,
				// and 45 gives 22.
				popup.m_Crystals = Nanotechnology.m_Prices[i].Gold/2;
				m_IdxNano = i;
				popup.OnPopUpCloseEvent += OnPopUpCloseRemoveNano;

			}
			GUILayout.EndHorizontal ();
		}

		//Achat nouvelle nano
		Price p = Nanotechnology.GetPriceNextNano(m_Gun);
		// A null price means no further nanotechnology can be bought, so the buy row is omitted.
		if(p != null)
		{
			GUILayout.BeginHorizontal();
			if(p.IsAffordable())
			{
				// When affordable, a click charges the price, rolls a random nanotechnology, adds
				// it to the gun and applies its effect.
				if(GUIButton(new GUIContent(p.Gold.ToString(), m_GoldCristal), m_GreenButtonStyle))
				{
					SoundManager.PlaySound("Sounds/button");
					p.Buy();
					Nanotechnology n = Nanotechnology.GetRandomNanotechnology(m_Gun);
					m_Gun.m_Nanotechnology.Add(n);
					n.ActionNanotechnology();
					GoogleUniversalAnalytics.Instance.sendEventHit("UpgradeGun", "BuyNano", m_Gun.m_NameGun+":"+n.ToString(), -1);
				}
			}
			else{
				if(GUIButton(new GUIContent(p.Gold.ToString(), m_GoldCristal), m_GoldButtonStyle))
				{
					// Passes the shortfall to the shop, e.g. a price of 50 with 30 held passes 20.
					OpenCashShop(p.Gold - CrystalPocket.Gold);
				}
			}
			GUILayout.Space(20);
			GUILayout.EndHorizontal();
		}
		
		GUILayout.EndVertical ();
	}
	/// <summary>
	/// Undoes the effect before removing the entry, then takes half the price at the same index
	/// from the balance.
	/// </summary>
	void OnPopUpCloseRemoveNano (PopupGUI sender, PopupGUI.pupupAnswer answer)
	{
		if(answer == PopupGUI.pupupAnswer.BUY) {
			m_Gun.m_Nanotechnology[m_IdxNano].UndoActionNanotechnology();
			m_Gun.m_Nanotechnology.RemoveAt(m_IdxNano);
			CrystalPocket.Gold -= Nanotechnology.m_Prices[m_IdxNano].Gold/2;
		}
	}

	/// <summary>
	/// On YES it pays the sell reward, removes the gun from the inventory, returns to the
	/// warehouse, destroys the gun object immediately and saves; any other answer only logs a
	/// cancel event.
	/// </summary>
	void OnPopUpClose(PopupGUI sender, PopupGUI.pupupAnswer answer)
	{
		if(answer == PopupGUI.pupupAnswer.YES) {
			GoogleUniversalAnalytics.Instance.sendEventHit("UpgradeGun", "Sold", m_Gun.m_NameGun, -1);
			Destroy(this);
			m_Gun.GetSellPrice().GetReward();
			Inventory.Instance.RemoveGun(m_Gun.gameObject);


			UpgradeShootTest.Instance.Deactivate(true);
			Warehouse.Instance.Activate();
			DestroyImmediate(m_Gun.gameObject);
			Saver.SaveSpaceship();
			Saver.SaveAll();
		}
		else{
			GoogleUniversalAnalytics.Instance.sendEventHit("UpgradeGun", "SellCancel", m_Gun.m_NameGun, -1);
		}
	}

	private void PocketGUI()
	{
		// Same scale as the main area, with a translation that keeps the bar's top at its unscaled
		// y: y*scale-(y*scale-y) equals y.
		GUI.matrix = Matrix4x4.TRS(-new Vector3(m_AreaPocketRect.x * (Screen.width / 700.0f) / m_RatioScreen, m_AreaPocketRect.y  * (Screen.width / 700.0f) / m_RatioScreen  - m_AreaPocketRect.y), Quaternion.identity, Vector3.one * (Screen.width / 700.0f) / m_RatioScreen);

		// Opened from the balance button, the shop gets -1 as the needed amount instead of a
		// shortfall.
		if( GUI.Button(m_AreaPocketRect,new GUIContent(CrystalPocket.Gold.ToString(), m_BigGoldCristal), m_ButtonStyle) ) {
			OpenCashShop(-1);
		}

		GUI.matrix = Matrix4x4.identity;
	}
	
	/// <summary>
	/// Draws one block per tree: a name button that opens an info box, numbered level markers, and
	/// either a price with an action button or MAX.
	/// </summary>
	private void GUIUpgradeTree(UpgradeTree upgradeTree)
	{
		int numUpgrades 	= upgradeTree.UpgradeCount();
		int curUpgrade 		= upgradeTree.CurrentUpgrade();

		GUILayout.BeginVertical(m_UpgradeBlock, GUILayout.MinHeight(100));

		GUILayout.BeginHorizontal();
		if( GUIButton(upgradeTree.Name, m_InfoLabelUpgrade) ) {
			GoogleUniversalAnalytics.Instance.sendEventHit("UpgradeGun", "Info", m_Gun.m_NameGun+":"+upgradeTree.Name, -1);
			var tmpInfoBox = gameObject.AddComponent<InfoGUI>();
			tmpInfoBox.m_Title = upgradeTree.Name;
			tmpInfoBox.m_Content = upgradeTree.ToString();
			tmpInfoBox.m_IsVisible = true;
		}
		
		GUILayout.BeginVertical();
		GUILayout.BeginHorizontal(new GUIStyle() { margin = new RectOffset(-101, 0, 0, 0) });
		// For 5 levels with current 3, levels 1 and 2 use the upgraded style, 3 the upgrading
		// style, and 4 and 5 the plain style.
		for(int i = 1; i <= numUpgrades; ++i)
		{
			GUIStyle upgradeButtonStyle = (i < curUpgrade) ? m_UpgradedLevelBlock : ( (i == curUpgrade) ? m_UpgradingLevelBlock : m_UpgradeLevelBlock );
			GUILayout.Label (i.ToString(), upgradeButtonStyle);	
		}
		
		GUILayout.Space (25);
		
		GUILayout.EndHorizontal ();
		
		// A current level past the count means the tree is complete.
		if(curUpgrade <= numUpgrades)
		{
			GUILayout.BeginHorizontal(new GUIStyle() { margin = new RectOffset(-100, 20, -10, 0) });

			GUILayout.BeginHorizontal();
			// The price uses the OK style when the balance covers it and the KO style otherwise.
			GUILayout.Label(upgradeTree.GetPrice().Gold.ToString(), (upgradeTree.GetPrice().Gold <= CrystalPocket.Gold) ? m_PriceOKStyle : m_PriceKOStyle);
			GUILayout.Label(m_GoldCristal, m_IconStyle);
			GUILayout.EndHorizontal();
			if(upgradeTree.IsUpgrading)
			{
				// During an upgrade the button shows the remaining time and reopens the wait box
				// with that time.
				if(GUIButton(GetTimeLeft(upgradeTree.GetTimeLeftUpgrading()), m_UpgradeGreenButtonStyle, GUILayout.MinWidth(200)))
				{
					var upgradeBox = gameObject.AddComponent<WaitBuildingGUI>();
					upgradeBox.m_TimeToWait = upgradeTree.GetTimeLeftUpgrading();
					upgradeBox.m_UpgradeTree = upgradeTree;
					SoundManager.PlaySound("Sounds/button");
				}
			}
			else {
				if(upgradeTree.CanUpgrade())
				{
					if(GUIButton(m_BuyText, m_UpgradeGreenButtonStyle, GUILayout.MinWidth(200)))
					{
						var upgradeBox = gameObject.AddComponent<WaitBuildingGUI>();
						upgradeBox.m_TimeToWait = upgradeTree.GetTimeUpgrading();
						upgradeBox.m_UpgradeTree = upgradeTree;
						SoundManager.PlaySound("Sounds/button");
						// The wait box gets the full duration, and the analytics value is read
						// after StartUpgrade.
						upgradeTree.StartUpgrade();
						GoogleUniversalAnalytics.Instance.sendEventHit("UpgradeGun", "Buy", m_Gun.m_NameGun+":"+upgradeTree.Name, upgradeTree.CurrentUpgrade());
					}
				}
				else {
					// Upgrade not possible: the button opens the shop with the shortfall.
					if(GUIButton(m_BuyText, m_UpgradeGoldButtonStyle, GUILayout.MinWidth(200))) {
						OpenCashShop(upgradeTree.GetPrice().Gold - CrystalPocket.Gold);
					}
				}

			}
			GUILayout.EndHorizontal();
		}
		else {
			GUILayout.Label("MAX", m_InfoLabelUpgrade);	
		}
		GUILayout.EndVertical ();
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
	}
	
	/// <summary>
	/// Disables this component so its OnGUI stops, and hands itself to the shop as the screen to
	/// return to; needed is a shortfall or -1.
	/// </summary>
	private void OpenCashShop(int needed)
	{
		GoogleUniversalAnalytics.Instance.sendEventHit("UpgradeGun", "CashShop", null, -1);
		SoundManager.PlaySound("Sounds/click1");
		enabled 						= false;
		NewCashShop.Instance.m_PreviousUI = this;
		NewCashShop.Instance.m_CrystalNeeded = needed;
		NewCashShop.Instance.Show(true);
	}

	/// <summary>
	/// Truncates to whole seconds, so 125.7 gives 02:05; minutes are not capped, so 3700 gives
	/// 61:40.
	/// </summary>
	private string GetTimeLeft (float time)
	{
		int min = (int)time/60;
		int sec = (int)time%60;
		return min.ToString("00")+":"+sec.ToString("00");
	}

	/// <summary>
	/// In all overloads, while a wait or info box is visible or a popup or rate dialog exists, the
	/// same content is drawn as a label so the layout does not shift, and false is returned so
	/// clicks behind the dialog do nothing.
	/// </summary>
	bool GUIButton( GUIContent content, GUIStyle style )
	{
		if( (WaitBuildingGUI.Instance && WaitBuildingGUI.Instance.m_IsVisible) || (InfoGUI.Instance && InfoGUI.Instance.m_IsVisible) || PopupGUI.Instance || RateMeGUI.Instance) {
			GUILayout.Label(content, style);
			return false;
		} else {
			return GUILayout.Button( content, style);
		}
	}
	bool GUIButton( string text, GUIStyle style, GUILayoutOption options )
	{
		if( (WaitBuildingGUI.Instance && WaitBuildingGUI.Instance.m_IsVisible) || (InfoGUI.Instance && InfoGUI.Instance.m_IsVisible) || PopupGUI.Instance || RateMeGUI.Instance) {
			GUILayout.Label(text, style, options);
			return false;
		} else {
			return GUILayout.Button( text, style, options);
		}
	}
	bool GUIButton( string text, GUIStyle style )
	{
		if( (WaitBuildingGUI.Instance && WaitBuildingGUI.Instance.m_IsVisible) || (InfoGUI.Instance && InfoGUI.Instance.m_IsVisible) || PopupGUI.Instance || RateMeGUI.Instance) {
			GUILayout.Label(text, style);
			return false;
		} else {
			return GUILayout.Button( text, style);
		}
	}
}
