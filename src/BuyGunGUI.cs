/*
 * Draws an on-screen shop panel for one gun: the player's gold, the gun's localized name with
 * previous and next arrows, its price, and buy and back buttons. Init loads the skin, styles,
 * rects and localized text, and registers the component as a menu-priority input listener; Destroy
 * unregisters it and clears the static Instance. Each OnGUI pass scales a 700-unit-wide layout to
 * the screen through GUI.matrix and then resets it. Buying clones the gun into the inventory and
 * destroys this component, while an unaffordable price opens the cash shop instead. Left-button
 * drags that start near the top of the screen cycle guns through ChangeGun, the same path the
 * arrow buttons take.
 */
using UnityEngine;
using System;
using SmartLocalization;

public class BuyGunGUI : BaseScript
{
	public static BuyGunGUI Instance;
	/// <summary>
	/// Gun currently shown; Init reads its name, so it must be assigned before Init runs, and
	/// ChangeGun replaces it.
	/// </summary>
	public Gun m_Gun;

	GUISkin m_GUISkin;
	GUIStyle m_AreaStyle;
	GUIStyle m_ButtonStyle;
	GUIStyle m_NextButtonStyle;
	GUIStyle m_GreenButtonStyle;
	GUIStyle m_RedButtonStyle;
	GUIStyle m_GoldButtonStyle;
	GUIStyle m_ButtonOffStyle;
	GUIStyle m_TextTitleStyle;
	GUIStyle m_UpgradeLevelBlock;
	GUIStyle m_UpgradedLevelBlock;
	GUIStyle m_UpgradingLevelBlock;
	GUIStyle m_InfoLabelUpgrade;
	GUIStyle m_IconStyle;
	GUIStyle m_Icon2Style;
	GUIStyle m_PriceOKStyle;
	GUIStyle m_PriceKOStyle;
	GUIStyle m_PriceStyle;
	GUIStyle m_PocketStyle;
	GUIStyle m_UpgradeBlock;
	GUIStyle m_UpgradePriceBlock;
	GUIStyle m_DarkScreen;
	
	Rect m_AreaRect;
	Rect m_AreaPocketRect;

	Texture m_GoldCristal;
	Texture m_BigGoldCristal;

	/// <summary>
	/// Divides the GUI scale, so 1.3 draws everything smaller; the pocket strip is widened by the
	/// same factor so it still spans the screen.
	/// </summary>
	float m_RatioScreen = 1;

	bool m_IsDisplayed;
	string m_BuyText;
	string m_PriceText;
	string m_BackText;
	
	//Swipe
	Vector2 m_StartPosition;
	/// <summary>
	/// True only between a press that qualifies in OnEventBegin and its release in OnEventEnd.
	/// </summary>
	bool m_IsDragging;

	void Awake()
	{
		Instance = this;
	}
	
	protected override void Init()
	{
		base.Init();
		// Example: a 480x800 screen gives 1.667 and keeps the ratio at 1, while 768x1024 gives
		// 1.333 and selects 1.3.
		float ratio = ((float)Screen.height / Screen.width);
		if(ratio < 1.4f) // cas du 3/2 (Si le l'emulateur est en 800x480)
		{
			m_RatioScreen = 1.3f;
		}
		m_GUISkin = Resources.Load<GUISkin>("GUI Skins/SpaceSkin");
		UpdateStyles();
		UpdateRects();
		// Paired with RemoveListener in Destroy.
		InputManager.Instance.AddListener(this, InputManager.Priority.MENU);
		m_IsDisplayed = true;
		m_GoldCristal = Resources.Load<Texture>("Sprites/GUI/IconGoldCrystal32");
		m_BigGoldCristal = Resources.Load<Texture>("Sprites/Crystals/GoldCrystal");
		m_BuyText = LanguageManager.Instance.GetTextValue("Buy");
		m_PriceText = LanguageManager.Instance.GetTextValue("Price");
		m_BackText = LanguageManager.Instance.GetTextValue("Back");
	
		GoogleUniversalAnalytics.Instance.sendEventHit("GunShop", "Visit", m_Gun.m_NameGun);
	}
	
	void UpdateRects()
	{
		// The pocket strip's y is in pixels (20% of screen height), but its size is in 700-unit
		// layout space.
		m_AreaPocketRect = new Rect(0, Screen.height*0.2f, 700, 70);
		m_AreaPocketRect.width *= m_RatioScreen;
		// Converts 80% of the screen height into layout units, then subtracts the pocket strip; at
		// 480x800 with ratio 1 this is 640*(700/480) - 70, about 863.
		m_AreaRect = new Rect(0, m_AreaPocketRect.height, 700, Screen.height*0.8f * (700f/Screen.width) * m_RatioScreen - m_AreaPocketRect.height);
		m_AreaRect.x = 0;
		// The vertical translation in OnGUI is computed from this y, so the two must change
		// together.
		m_AreaRect.y = Screen.height - m_AreaRect.height;
	}
	
	void UpdateStyles()
	{
		// Styles are looked up once in Init, so later changes to the skin are not picked up.
		m_AreaStyle = m_GUISkin.GetStyle("Box");
		m_ButtonStyle = m_GUISkin.GetStyle("Button");
		m_ButtonOffStyle = m_GUISkin.GetStyle("ButtonOff");
		
		m_GreenButtonStyle = m_GUISkin.GetStyle("GreenButton");
		m_RedButtonStyle = m_GUISkin.GetStyle("RedButton");
		m_GoldButtonStyle = m_GUISkin.GetStyle("YellowButton");
		m_TextTitleStyle = m_GUISkin.GetStyle("TitleGun");
		
		m_UpgradeLevelBlock = m_GUISkin.GetStyle("UpgradeLevelBlock");
		m_UpgradedLevelBlock = m_GUISkin.GetStyle("UpgradedLevelBlock");
		m_UpgradingLevelBlock = m_GUISkin.GetStyle("UpgradingLevelBlock");
		
		m_InfoLabelUpgrade = m_GUISkin.GetStyle("BasicText");
		m_IconStyle = m_GUISkin.GetStyle("Icon");
		m_Icon2Style = m_GUISkin.GetStyle("Icon2");
		
		m_PriceOKStyle = m_GUISkin.GetStyle("InfoLabelUpgradePriceOk");
		m_PriceKOStyle = m_GUISkin.GetStyle("InfoLabelUpgradePriceKo");
		m_PriceStyle = m_GUISkin.GetStyle("InfoLabelPrice");
		m_PocketStyle = m_GUISkin.GetStyle("InfoLabelPocket");
		m_UpgradeBlock = m_GUISkin.GetStyle("UpgradeBlock");
		
		m_UpgradePriceBlock = m_GUISkin.GetStyle("UpgradePriceBlock");
		m_NextButtonStyle = m_GUISkin.GetStyle("NextButton");
		
		m_DarkScreen = m_GUISkin.GetStyle("BlackScreen");
	}
	
	override protected void Destroy()
	{
		base.Destroy();
		Instance = null;
		InputManager.Instance.RemoveListener(this);
	}
	
	void OnGUI () 
	{
		// Stays false until Init runs, so nothing is drawn before then.
		if(!m_IsDisplayed)
		{
			return;
		}
		
		//fond
		GUILayout.BeginArea(new Rect(0, m_AreaPocketRect.y + 15, Screen.width, Screen.height - m_AreaPocketRect.y ), m_DarkScreen);
		// Drawn before any matrix is set, so this dark backdrop is in raw pixels and starts 15
		// pixels below the pocket strip's top.
		GUILayout.EndArea();
		
		// PocketGUI sets and resets its own matrix, so it must run before the main panel's matrix
		// is applied.
		PocketGUI();
		// repositionnement pour le zoom
	    GUI.matrix = Matrix4x4.TRS(
	                                      -new Vector3(((m_AreaRect.x + m_AreaRect.width*0.5f) * (Screen.width / 700f ))/m_RatioScreen - Screen.width *.5f,
		                                               ((m_AreaRect.y - m_AreaPocketRect.height) * (Screen.width / 700f ))/m_RatioScreen - m_AreaPocketRect.y), 
	                                      Quaternion.identity, 
	                                      Vector3.one * (Screen.width / 700f )/m_RatioScreen);
		
		// The matrix above scales by s = (Screen.width/700)/ratio and translates so the area's
		// center sits at mid-screen and its top sits just below the scaled pocket strip; at width
		// 480 and ratio 1, s is about 0.686 and layout x 350 lands on pixel 240.
		GUILayout.BeginArea(m_AreaRect, m_AreaStyle);
		GUILayout.BeginHorizontal();
		// The arrows call GUILayout.Button directly, so unlike GUIButton they stay clickable while
		// a popup or wait screen is shown.
		if (GUILayout.Button("<", m_NextButtonStyle))
		{
			SoundManager.PlaySound("Sounds/click1");
			ChangeGun(false);
			
			GoogleUniversalAnalytics.Instance.sendEventHit("GunShop", "ChangeGunButton");
		}
		// The gun name is used as a localization key and looked up every frame.
		GUILayout.TextArea(LanguageManager.Instance.GetTextValue(m_Gun.m_NameGun), m_TextTitleStyle);
		if (GUILayout.Button(">", m_NextButtonStyle))
		{
			SoundManager.PlaySound("Sounds/click1");
			ChangeGun(true);
			
			GoogleUniversalAnalytics.Instance.sendEventHit("GunShop", "ChangeGunButton");
		}
		GUILayout.EndHorizontal();
		
		// PRIX
		GUIBuy();

		GUILayout.FlexibleSpace();
		// Green buys right away; gold sends the player to the cash shop for the missing crystals.
		if (m_Gun.m_Price.IsAffordable())
		{
			if (GUIButton(m_BuyText, m_GreenButtonStyle, GUILayout.MinWidth(100)))
			{
				// BuyCurrentGun ends by destroying this component, so the sound plays after that
				// call returns.
				BuyCurrentGun();
				SoundManager.PlaySound("Sounds/button");
			}
		}
		else
		{
			if (GUIButton(m_BuyText, m_GoldButtonStyle, GUILayout.MinWidth(100)))
			{
				OpenCashShop();
			}
		}
		if (GUIButton(m_BackText, m_RedButtonStyle, GUILayout.MinWidth(100)))
		{
			SoundManager.PlaySound("Sounds/click1");
			
			// The gun is detached before the panel goes away; then the test area is switched off
			// and the warehouse back on.
			m_Gun.transform.parent = null;
			Destroy(this);
			UpgradeShootTest.Instance.Deactivate();
			Warehouse.Instance.Activate();
		}
		GUILayout.EndArea();

		// Reset so later GUI drawing is not scaled by this panel's matrix.
		GUI.matrix = Matrix4x4.identity; 
	}

	/// <summary>
	/// Its matrix uses the same scale as the main panel but pins the strip's left edge to pixel 0
	/// and its top to pixel m_AreaPocketRect.y.
	/// </summary>
	void PocketGUI()
	{
		// repositionnement pour le zoom
		GUI.matrix = Matrix4x4.TRS(
			-new Vector3(	((m_AreaPocketRect.x + 0) * (Screen.width / 700f ))/m_RatioScreen,
			             	((m_AreaPocketRect.y) * (Screen.width / 700f ))/m_RatioScreen - m_AreaPocketRect.y), 
			Quaternion.identity, 
			Vector3.one * (Screen.width / 700f )/m_RatioScreen);

		GUILayout.BeginArea(m_AreaPocketRect, m_ButtonStyle);
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label(m_BigGoldCristal, m_Icon2Style);
		GUILayout.Label(CrystalPocket.Gold.ToString(), m_PocketStyle);
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.EndArea();

		GUI.matrix = Matrix4x4.identity;
	}

	void BuyCurrentGun()
	{
		m_Gun.transform.parent = null;
		Gun gun = m_Gun.GetComponent<Gun>();
		MissileGun missileGun = gun as MissileGun;

		// A failed cast gives null, which Unity treats as false, so only missile guns take this
		// branch.
		if(missileGun) //specific for missile gun => replace shell by missile
		{
			missileGun.ShowMissile();
		}
		
		// The price is paid before the pocket is saved, so the saved gold already reflects the
		// purchase.
		gun.m_Price.Buy();
		Saver.SavePocket();
		UpgradeShootTest.Instance.Deactivate();
		Warehouse.Instance.Activate();
		// The shop gun is cloned rather than moved: the clone is disabled, stops shooting, loses
		// its shop selector and name child, and gets a GunLevelInfo pointing at its own Gun. The
		// clone must have a "GunName(Clone)" child, because the lookup result is dereferenced.
		GameObject gunInstantiated = Instantiate(m_Gun.gameObject) as GameObject;
		gunInstantiated.GetComponent<Gun>().enabled = false;
		gunInstantiated.GetComponent<Gun>().StopShoot();
		Destroy(gunInstantiated.GetComponent<SelectGunToBuy>());
		Destroy(gunInstantiated.transform.FindChild("GunName(Clone)").gameObject);
		GunLevelInfo gunLevelInfo = gunInstantiated.AddComponent<GunLevelInfo>();
		gunLevelInfo.m_Gun = gunInstantiated.GetComponent<Gun>();
		
		Inventory.Instance.AddGun(gunInstantiated);
		
		GoogleUniversalAnalytics.Instance.sendEventHit("GunShop", "Buy", m_Gun.m_NameGun);
		Destroy(this);
	}

	void GUIBuy()
	{
		GUILayout.BeginHorizontal(m_ButtonStyle);
		GUILayout.Label(m_PriceText, m_InfoLabelUpgrade, GUILayout.MinWidth(150));
		GUILayout.BeginHorizontal(m_ButtonStyle);
		GUILayout.FlexibleSpace();
		// The price turns green when the pocket holds at least that much gold and red otherwise.
		GUILayout.Label(m_Gun.m_Price.Gold.ToString(), (m_Gun.m_Price.Gold <= CrystalPocket.Gold) ? m_PriceOKStyle : m_PriceKOStyle);
		GUILayout.Label(m_GoldCristal, m_IconStyle);
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		if (m_Gun.m_Price.IsAffordable())
		{
			if (GUIButton(m_BuyText, m_GreenButtonStyle, GUILayout.MinWidth(250)))
			{
				BuyCurrentGun();
				SoundManager.PlaySound("Sounds/button");
			}
		}
		else
		{
			if (GUIButton(m_BuyText, m_GoldButtonStyle, GUILayout.MinWidth(250)))
			{
				OpenCashShop();
			}
		}
		GUILayout.EndHorizontal();
	}
	
	/// <summary>
	/// Removes button action when there is a popup or a wait screen in front of.
	/// Displays label instead of the button
	/// </summary>
	/// <returns><c>true</c> if the button was clicked false otherwise</returns>
	/// <param name="text">Texte to display</param>
	/// <param name="style">Style.</param>
	/// <param name="options">Options.</param>
	bool GUIButton(string text, GUIStyle style, GUILayoutOption options)
	{
		// && binds tighter than ||, so the checks are: a visible wait screen, a visible info
		// panel, or any popup instance. A label with the same style keeps the layout from
		// shifting.
		if (  WaitBuildingGUI.Instance && WaitBuildingGUI.Instance.m_IsVisible
		   || InfoGUI.Instance && InfoGUI.Instance.m_IsVisible
		   || PopupGUI.Instance )
		{
			GUILayout.Label(text, style, options);
			return false;
		}
		else
		{
			return GUILayout.Button(text, style, options);
		}
	}
	
	/// <summary>
	/// Removes button action when there is a popup or a wait screen in front of.
	/// Displays label instead of the button
	/// </summary>
	/// <returns><c>true</c> if the button was clicked false otherwise</returns>
	/// <param name="text">Texte to display</param>
	/// <param name="style">Style.</param>
	bool GUIButton(string text, GUIStyle style)
	{
		// Same blocking rule as the overload above, without layout options.
		if (  WaitBuildingGUI.Instance && WaitBuildingGUI.Instance.m_IsVisible
		   || InfoGUI.Instance && InfoGUI.Instance.m_IsVisible
		   || PopupGUI.Instance )
		{
			GUILayout.Label(text, style);
			return false;
		}
		else
		{
			return GUILayout.Button(text, style);
		}
	}
	
	void OpenCashShop()
	{
		// Tracking
		GoogleUniversalAnalytics.Instance.sendEventHit("GunShop", "CashShop");
		
		SoundManager.PlaySound("Sounds/click1");
		// Disabling the component stops its OnGUI; the cash shop receives this component as its
		// previous UI. The crystals needed is price minus pocket, for example 500 - 320 = 180.
		enabled = false;
		NewCashShop.Instance.m_PreviousUI = this;
		NewCashShop.Instance.m_CrystalNeeded = m_Gun.m_Price.Gold - CrystalPocket.Gold;
		NewCashShop.Instance.Show(true);
	}

	//--------------------------------------------- Controles ---------------------------------------------
	// Gestion de l'envoi des touches cliquées au script
	public override void OnEventBegin(ActionEvent action)
	{
		base.OnEventBegin(action);
		if (action.Action != InputManager.Action.MOUSE_LEFT)
		{
			return;
		}
		
		// Invalidated before the position test, so every left press is consumed by this menu even
		// when no drag starts.
		action.Invalidate();

		// The action position is a world point; it is projected to the screen and y is flipped so
		// that 0 is the top.
		Vector3 worldPos = Camera.main.WorldToScreenPoint(action.Position);
		worldPos.y = Screen.height - worldPos.y;
		// Only presses in the top 20% of the screen start a swipe.
		if (worldPos.y > Screen.height*0.2f)
		{
			return;
		}
		
		m_StartPosition = action.Position;
		m_IsDragging = true;
	}
	
	public override void OnEventUpdate(ActionEvent action)
	{
		base.OnEventUpdate (action);
		
		// Moves are consumed only while a swipe is active.
		if (!m_IsDragging || action.Action != InputManager.Action.MOUSE_LEFT)
		{
			return;
		}
		
		// Tell all listeners that the event is invalidated so that they don't treat it
		action.Invalidate();
	}
	
	public override void OnEventEnd(ActionEvent action)
	{
		base.OnEventEnd(action);
		
		
		if (!m_IsDragging || action.Action != InputManager.Action.MOUSE_LEFT)
		{
			return;
		}
		action.Invalidate();
		
		m_IsDragging = false;
		
		// The distance is measured in world units. A release at or below the start selects the
		// next gun, otherwise the previous one; for example, start y 2 and end y 1 gives next.
		if ((action.Position - m_StartPosition).magnitude > 0.5f)
		{
			ChangeGun(action.Position.y <= m_StartPosition.y);

			GoogleUniversalAnalytics.Instance.sendEventHit("GunShop", "ChangeGunSlide");
		}
	}

	public void ChangeGun(bool isNext)
	{
		// FindIndex gives -1 when the gun is missing, so next goes to the first gun and previous
		// goes to the last. The list must not be empty.
		int index = GunShop.Instance.Guns.FindIndex(gun => (gun.GetComponent<Gun>() == m_Gun));

		if (!isNext)
		{
			--index;
			if (index < 0)
			{
				index = GunShop.Instance.Guns.Count-1;
			}
		}
		else
		{
			++index;
			// Wraps at the end; with 5 guns, index 4 becomes 5 % 5 = 0.
			index %= GunShop.Instance.Guns.Count;
		}

		Gun gun = GunShop.Instance.Guns[index].GetComponent<Gun>();
		// The test area switches to the new gun before m_Gun is updated, so the next frame draws
		// the new gun's name and price.
		UpgradeShootTest.Instance.SwitchGun(gun);
		m_Gun = gun;
		
		GoogleUniversalAnalytics.Instance.sendEventHit("GunShop", "Visit", m_Gun.m_NameGun);
	}

}
