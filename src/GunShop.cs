/*
 * Runs the gun shop bar: it spawns six gun prefabs on a child "Slide" object one unit apart, and
 * each frame Update eases every gun toward its list slot and the slide toward a clamped scroll
 * offset. Left-mouse drags on this object's collider add their x movement to m_DecalSlide, which
 * UpdatePosGun clamps and follows. OnGUI draws the spaceship, gun/close and gold buttons in a
 * 500-unit-wide virtual area scaled by GUI.matrix. Activate and Deactivate open and close the shop
 * and tween the main camera between two heights. The Anim coroutine slides that area vertically
 * and, when hiding outside a launch, hands control to UpgradeShipGUI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using ObjUnity3D;
using SmartLocalization;

public class GunShop : BaseScript
{
	/// <summary>
	/// Set by the first GunShop to run Init; later instances leave it unchanged.
	/// </summary>
	public static GunShop Instance;
	private Vector2	m_Position;	
	private GameObject m_Slide;
	
	private GUISkin	m_GUISkin;
	private GUIStyle m_ButtonStyle;
	private GUIStyle m_GreenButtonStyle;
	private GUIStyle	m_RedButtonStyle;
	private GUIStyle	m_GoldButtonStyle;
	private GUIStyle	m_AreaStyle;
	private GUIStyle	m_PocketStyle;
	private GUIStyle	m_Icon2Style;
	private Texture	m_BigGoldCristal;
	public Rect		m_ButtonRect;
	/// <summary>
	/// GUI area in virtual units, 500 wide and 130 tall; Anim moves its y to slide it off the top.
	/// </summary>
	private Rect	AreaRect;
	/// <summary>
	/// True while the shop is open; it switches the gun button between close and open and gates
	/// ActivateSpaceship.
	/// </summary>
	public bool		m_IsActive;
	
	private string	m_GunText;
	private string	m_CloseText;
	private string	m_SpaceshipText;
	
	public bool m_IsShowMainMenu = true;
	/// <summary>
	/// Lets the Deactivate call made from Init skip the camera tween.
	/// </summary>
	private bool m_First = true;
	
	private List<GameObject> m_Guns = new List<GameObject>();
	public List<GameObject> Guns  { get{return m_Guns;} set{m_Guns = value;} }
	
	public GameObject	m_TutoArrow;
	
	/// <summary>
	/// Divides the GUI scale in OnGUI; Init sets it to 1.3 for screens less than 1.4 times taller
	/// than wide.
	/// </summary>
	private float	m_RatioScreen = 1f;
	
	/// <summary>
	/// Current upward shift of AreaRect produced by Anim.
	/// </summary>
	private float		m_DecalY;
	//animation value
	private float	m_T;
	/// <summary>
	/// Duration of Anim in seconds.
	/// </summary>
	private float	k_Time = 0.1f;
	
	/// <summary>
	/// Set while Anim runs; Update checks it so the hide animation starts only once during a
	/// launch.
	/// </summary>
	private bool	m_IsProceed;
	
	
	/// <summary>
	/// True between a left press on this object's collider and its release.
	/// </summary>
	private bool	m_IsDragInventory;
	private Vector2	m_InitialPosDrag;
	/// <summary>
	/// Scroll offset in world x, added to the centred slide position in UpdatePosGun.
	/// </summary>
	private float	m_DecalSlide;
	
	protected override void Init()
	{		
		base.Init();
		
		// Example: 768x1024 gives 1.33, below 1.4, so the GUI is drawn 1.3 times smaller;
		// 1080x1920 gives 1.78 and keeps 1.
		float ratio = (float)Screen.height / (float)Screen.width;
		if(ratio<1.4f)
		{
			m_RatioScreen = 1.3f;
		}
		
		if(Instance == null){Instance = this;}
				
		m_Slide 					= new GameObject("Slide");
		m_Slide.transform.parent	= transform;
		m_Slide.transform.localPosition = Vector3.zero + Vector3.up * -0.05f;
		// Must run after m_Slide exists, since every gun is parented to it.
		LoadGuns();

		//Gui Style
		m_GUISkin 		= Resources.Load<GUISkin>("GUI Skins/SpaceSkin");
		m_ButtonStyle 	= m_GUISkin.GetStyle("Button");
		m_GreenButtonStyle = m_GUISkin.GetStyle("GreenButton");
		m_RedButtonStyle 	= m_GUISkin.GetStyle("RedButton");
		m_GoldButtonStyle = m_GUISkin.GetStyle("YellowButton");
		m_AreaStyle 	= m_GUISkin.GetStyle("BoxWarehouseInverted");
		m_PocketStyle 	= m_GUISkin.GetStyle("InfoLabelPocketBig");
		m_Icon2Style 	= m_GUISkin.GetStyle("Icon2");
		
		m_BigGoldCristal		 = Resources.Load<Texture>("Sprites/Crystals/GoldCrystal");
		
		// Screen.width * (500 / Screen.width) reduces to 500, the virtual width that OnGUI scales
		// to the real screen.
		AreaRect = new Rect(0f, 0f, Screen.width * (500f / Screen.width), 130f);
		
		InputManager.Instance.AddListener(this, InputManager.Priority.DRAG_SLIDE);
		gameObject.AddComponent<ButtonBlockerGunShop>();
		
		// Below 10 guns the offset starts at 0; with 10 or more it starts at (count-1)*1000, e.g.
		// 9000 for 10 guns, which UpdatePosGun clamps to its upper bound.
		m_DecalSlide = (m_Guns.Count < 10 ? 0 : 1) * (m_Guns.Count-1) * 1000;

		
		// Starts closed; m_First is still true here, so this call skips the camera tween.
		Deactivate();
		
		m_GunText = LanguageManager.Instance.GetTextValue("Guns");
		m_CloseText = LanguageManager.Instance.GetTextValue("Close");
		m_SpaceshipText = LanguageManager.Instance.GetTextValue("Spaceship");
	}
	
	/// <summary>
	/// Brings the bar back by running Anim(true) after it was disabled, for example by OpenCashShop
	/// or by the hide animation.
	/// </summary>
	public void Renable()
	{
		enabled = true;
		StartCoroutine(Anim(true));
	}
	
	protected override void Destroy()
	{
		base.Destroy();
		InputManager.Instance.RemoveListener(this);
	}
	
	/// <summary>
	/// Loads the prefab under Prefabs/Guns, spawns it at half scale, stores the path on its Gun
	/// component and appends it to m_Guns, so call order fixes list order.
	/// </summary>
	private GameObject CreateGun(string gunName)
	{
		string GunPath = "Prefabs/Guns/"+gunName;
		GameObject	gun = Instantiate(Resources.Load<GameObject>(GunPath)) as GameObject;
		gun.transform.localScale *= 0.5f;
		gun.GetComponent<Gun>().m_PrefabPath = GunPath;
		m_Guns.Add(gun);
		return gun;
	}
	
	private void LoadGuns()
	{
		CreateGun("SimpleGun");
		CreateGun("DoubleGun");
		CreateGun("ShootgunGun");
		CreateGun("GatlingGun");
		CreateGun("MissileGun");		
		CreateGun("LaserGun");

        GameObject gunNamePrefab = Resources.Load<GameObject>("Prefabs/Warehouse/GunName");
		
		foreach(GameObject gun in m_Guns)
		{
			gun.AddComponent<SelectGunToBuy>();
		}
		
		float decalX = 0f;
		float decalGun = 1f;
		// Guns go to local x 0, 1, 2, ... in list order, and each gets a label with its localized
		// short name.
		foreach(GameObject gun in m_Guns)
		{
			gun.transform.parent 			= m_Slide.transform;
			gun.transform.localPosition 	= new Vector3(decalX, 0f, 0f);
			decalX += decalGun;
			
			//Gun name
			GameObject name = Instantiate(gunNamePrefab) as GameObject;
			name.transform.parent 			= gun.transform;
			// The label is first put at the shop's own position; then its local x is set to 0.3,
			// keeping the y that this placement gave.
			name.transform.position 		= gun.transform.parent.parent.position;
			name.transform.localPosition 	= new Vector3(0.3f, name.transform.localPosition.y, 0f);
			name.GetComponent<TextMesh>().text = LanguageManager.Instance.GetTextValue(gun.GetComponent<Gun>().m_NameGunShort);
		}
		
		// Centres the row: with six guns decalX ends at 6, so the slide moves to -(6-1)*0.5 = -2.5
		// and the guns span -2.5 to 2.5.
		m_Slide.transform.localPosition = new Vector3(-(decalX-decalGun) * 0.5f, m_Slide.transform.localPosition.y, m_Slide.transform.localPosition.z);
	}
	
	/// <summary>
	/// Snaps a gun to x equal to its list index; a gun that is not in the list gets FindIndex's -1.
	/// </summary>
	public void GoNowOnYourPosition(Gun gun)
	{
		float x = 0f ;
		x = Guns.FindIndex(g => g.GetComponent<Gun>() == gun);
		gun.transform.localPosition = new Vector3(x, 0f, 0f);
	}
	
	private void UpdatePosGun()
	{
		float decalX = 0f;
		float decalGun = 1f;
		foreach(GameObject gun in m_Guns)
		{
			// Guns parented to an active shoot test stay there; every other gun is put back on the
			// slide.
			if(!UpgradeShootTest.Instance.m_ShootTestActivated 
		    ||gun.transform.parent != UpgradeShootTest.Instance.transform)
			{
				gun.transform.parent 			= m_Slide.transform;
				
				// Steps the gun toward (slot x, 0) at 10 units per second; if the x distance
				// changes sign the step overshot, so the gun snaps onto its slot.
				float sign = Mathf.Sign(decalX - gun.transform.localPosition.x);
				
				gun.transform.localPosition +=  new Vector3( decalX - gun.transform.localPosition.x,
															 -gun.transform.localPosition.y,
															 0f).normalized
															 * Time.deltaTime * 10f;
				if(Mathf.Sign(decalX - gun.transform.localPosition.x) != sign)
				{ gun.transform.localPosition = new Vector3(decalX, 0f, 0f); }
			}
			decalX += decalGun;
		}
		
		// The slide's target before scrolling is minus half the row length, e.g. -2.5 for six
		// guns, which centres the row.
		decalX = (m_Guns.Count - 1) * decalGun;
		decalX *= -0.5f;
		
		// max is the world x difference between a screen point below mid-height, offset by the
		// button height scaled from the 500-unit GUI, and the screen origin; it widens the scroll
		// range.
		var max = (Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height * 0.5f
			                                                                    -(m_ButtonRect.height+40f) * (Screen.width / 500.0f), 0))
		                                                - Camera.main.ScreenToWorldPoint(Vector2.zero)).x;
		
		// Clamp needs the lower bound first, so the branch orders the two bounds; with six guns
		// and max 0 the offset stays within -2.5 to 2.5.
		if(-decalX + max > 0f)
			m_DecalSlide = Mathf.Clamp(m_DecalSlide, decalX-max, -decalX + max);
		else
			m_DecalSlide = Mathf.Clamp(m_DecalSlide, -decalX + max, decalX-max);
		decalX += m_DecalSlide;
		
		// Same stepping and overshoot snap as for each gun, applied to the slide's x only.
		float sign2 = Mathf.Sign(decalX - m_Slide.transform.localPosition.x);
		m_Slide.transform.localPosition +=  new Vector3( decalX - m_Slide.transform.localPosition.x,0f, 0f).normalized
														* Time.deltaTime * 10f;
		
		if(Mathf.Sign(decalX - m_Slide.transform.localPosition.x) != sign2)
		{ m_Slide.transform.localPosition = new Vector3(decalX, m_Slide.transform.localPosition.y, m_Slide.transform.localPosition.z); }
	}
	
	/// <summary>
	/// Reorders m_Guns by world x: the gun goes before the first listed gun to its right. If it was
	/// already listed, its old entry is removed, and the index drops by one when that entry sat
	/// earlier. Example: [A at 0, B at 1, C at 2] with A moved to 1.5 stops at C (index 2), removes
	/// A from 0 and inserts at 1, giving [B, A, C].
	/// </summary>
	public void AddGun(GameObject gun)
	{
		if(!gun.GetComponent<SelectGunToBuy>())
		{ gun.AddComponent<SelectGunToBuy>(); }
		
		int index = 0;
		for(; index < m_Guns.Count; ++index)
		{
			var d = gun.transform.position.x - m_Guns[index].transform.position.x;
			if(d < 0)
				break;
		}
		
		int i = m_Guns.FindIndex(g => gun == g);
		
		if(i >= 0)
		{
			m_Guns.Remove(gun);
			if(i < index)
				--index;
		}
		
		m_Guns.Insert(index, gun);
	}
	
	void Update()
	{ 
		Vector3 tz = renderer.bounds.size;
		Vector3 z = Camera.main.WorldToScreenPoint(tz) - Camera.main.WorldToScreenPoint(Vector3.zero);
		        Vector3 y = Camera.main.WorldToScreenPoint(transform.position);
		        // The width reduces to 250 virtual units; UpdatePosGun uses this rect's height for
		        // its scroll limit.
		        m_ButtonRect = new Rect(0, 0,  Screen.width * 0.5f * (500.0f / Screen.width), 60f);
		
		
		UpdatePosGun();

		
		// Hides the bar once a launch starts; Anim leaves m_IsProceed set during a launch, so the
		// coroutine is not restarted every frame.
		if(!m_IsProceed && Warehouse.Instance.m_IsLaunch)
			StartCoroutine(Anim(false));
	}
	
	/// <summary>
	/// Only while the shop is closed, hides each gun that is not mounted under an Anchor.
	/// </summary>
	public void ActivateSpaceship()
	{
		if(!m_IsActive)
		{
		foreach(GameObject gun in m_Guns)
		{
			if(gun.transform.parent && gun.transform.parent.GetComponent<Anchor>())
			{}
			else
			{
				gun.gameObject.SetActive(false);
			}
		}
		}
	}
	
	public void Activate()
	{
		if (Warehouse.Instance.m_TutoArrow) Destroy( Warehouse.Instance.m_TutoArrow);
		
		GoogleUniversalAnalytics.Instance.sendAppScreenHit("GunShop");
		
		foreach(GameObject gun in m_Guns)
		{
			// A gun mounted on an anchor marks that anchor available again; every gun is then
			// shown.
			if(gun.transform.parent)
			{
				Anchor anchor = gun.transform.parent.GetComponent<Anchor>();
				if(anchor)
				{
					anchor.m_IsAvailable = true;
				}
			}
			gun.gameObject.SetActive(true);
		}

		UpgradeShootTest.Instance.m_IsUpgrade = false;
		m_IsActive = true;
		TweenPosition CamTP = gameObject.GetComponent<TweenPosition>();
		// The main camera's TweenPosition is used, moving the camera up from y 1.4 to 3.5 at z
		// -10.
		CamTP = Camera.main.GetComponent<TweenPosition>();
		CamTP.enabled = true;
		CamTP.to = 	Vector3.up * 3.5f + Vector3.forward*-10;
		CamTP.from = Vector3.up * 1.4f + Vector3.forward * -10;
		
		CamTP.Reset();
		StartCoroutine(TutoGunShop());
	}
	
	/// <summary>
	/// Shows the tutorial arrow at most once, tracked by the TutoGunShop preference.
	/// </summary>
	private IEnumerator TutoGunShop()
	{ 
		if(PlayerPrefs.GetInt("TutoGunShop") == 1){ yield break; }
	
		yield return new WaitForSeconds(1);

		
		// If another shop dialog is open after the one-second wait, it exits without setting the
		// preference, so the arrow can still appear on a later Activate.
		if(BuyGunGUI.Instance || (UpgradeShipGUI.Instance && UpgradeShipGUI.Instance.enabled) || UpgradeGunGUI.Instance)
				yield break;		
		
		m_TutoArrow = Instantiate(Resources.Load<GameObject>("Prefabs/GUI/TutoArrowGunShop")) as GameObject;
		m_TutoArrow.SetActive(true);
		
		PlayerPrefs.SetInt("TutoGunShop", 1);
		PlayerPrefs.Save();
	}
	/// <summary>
	/// Shows the player and shoot test objects again and tweens the camera back down from 3.5 to
	/// 1.4.
	/// </summary>
	public void Deactivate()
	{
		GoogleUniversalAnalytics.Instance.sendAppScreenHit("Warehouse");
		
		Player.Instance.gameObject.SetActive(true);
		UpgradeShootTest.Instance.gameObject.SetActive(true);
		m_IsActive = false;
		TweenPosition CamTP = gameObject.GetComponent<TweenPosition>();
		CamTP = Camera.main.GetComponent<TweenPosition>();
		
		// The first call, from Init, leaves the camera where it is.
		if(!m_First)
		{	
			CamTP.enabled = true;
			CamTP.to = 	Vector3.up * 1.4f + Vector3.forward*-10;
			CamTP.from = Vector3.up * 3.5f + Vector3.forward * -10;	
			CamTP.Reset();
		}
		
		m_First = false;
	}	
	
	private void OnGUI()
	{
		// The gun button turns green if any gun's price is affordable; the loop stops at the first
		// such gun, and an empty list leaves it false.
		bool affordGun = false;
		foreach(GameObject gun in m_Guns)
		{
			affordGun = gun.GetComponent<Gun>().m_Price.IsAffordable();
			if(affordGun) break;
		}
		
		// Same check for the spaceship button: green as soon as one upgrade tree can upgrade.
		bool affordShip = false;
		foreach(UpgradeTree tree in Player.Instance.Spaceship.m_UpgradeTrees)
		{
			affordShip = tree.CanUpgrade();
			if(affordShip) break;
		}
		
		// Scales the 500-unit layout to the screen, divided by m_RatioScreen, and shifts it so the
		// area's centre lands at mid-screen. Example: width 1000 and ratio 1.3 give a scale of
		// about 1.54; the centre at 250 maps to about 385, so the shift is about 115 pixels to the
		// right.
		GUI.matrix = Matrix4x4.TRS(-new Vector3((AreaRect.x + AreaRect.width*0.5f) * (Screen.width / 500f)/m_RatioScreen-Screen.width*0.5f, 0f),Quaternion.identity, Vector3.one *(Screen.width / 500f)/ m_RatioScreen);
		
		string text = m_IsActive? m_CloseText : m_GunText;
		GUILayout.BeginArea(AreaRect, m_AreaStyle);
		GUILayout.BeginHorizontal();
		
		if(GUIButton(m_SpaceshipText, affordShip ? m_GreenButtonStyle : m_GoldButtonStyle, 
		   GUILayout.MinWidth(Screen.width * 0.45f * (500f / Screen.width))))
		{
			SoundManager.PlaySound("Sounds/click1", 1f);
			OpenUpgradeShipGUI();
		}
		
		if(GUIButton(text, m_IsActive ? m_RedButtonStyle : affordGun ? m_GreenButtonStyle : m_GoldButtonStyle , 
		   GUILayout.MinWidth(Screen.width * 0.45f * (500f / Screen.width))))
		{
			SoundManager.PlaySound("Sounds/click1", 1f);
			// Opening or closing the shop resets the scroll offset with the same rule as Init.
			m_DecalSlide = (m_Guns.Count < 10 ? 0 : 1) * (m_Guns.Count-1) * 1000;
			if(m_IsActive)
			{
				Deactivate();
			}
			else
			{
				Activate();
			}
		}
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		// The gold count also acts as a button that opens the cash shop with -1 crystals needed.
		if(GUILayout.Button(new GUIContent(CrystalPocket.Gold.ToString(),m_BigGoldCristal), m_PocketStyle))
		{OpenCashShop(-1);}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
		
		// GUI.matrix is global state, so it is reset for any later GUI drawing.
		GUI.matrix = Matrix4x4.identity;
	}
	
	public void OpenUpgradeShipGUI()
	{
		GoogleUniversalAnalytics.Instance.sendAppScreenHit("SpaceshipShop");
		StartCoroutine(Anim(false));
		m_IsShowMainMenu = false;
	}
	
	/// <summary>
	/// Disables this bar and hands the cash shop a reference to it, together with the needed
	/// amount.
	/// </summary>
	private void OpenCashShop(int needed)
	{
		GoogleUniversalAnalytics.Instance.sendEventHit("Warehouse", "CashShop", null, -1);
		
		SoundManager.PlaySound("Sounds/click1", 1f);
		enabled = false;
		NewCashShop.Instance.m_PreviousUI		= this;
		NewCashShop.Instance.m_CrystalNeeded 	= needed;
		NewCashShop.Instance.Show(true);
	}
	
	/// <summary>
	/// While a waiting, info, popup or rate-me dialog is up, draws a label in the same style so the
	/// layout keeps its shape, and reports no click.
	/// </summary>
	private bool GUIButton(string text, GUIStyle style, GUILayoutOption options)
	{
		if(WaitBuildingGUI.Instance && WaitBuildingGUI.Instance.m_IsVisible
		   || InfoGUI.Instance && InfoGUI.Instance.m_IsVisible
		   || PopupGUI.Instance || RateMeGUI.Instance)
		{
			GUILayout.Label(text, style, options);
			return false;
		}
		return GUILayout.Button(text, style, options);
	}
	private bool GUIButton(string text, GUIStyle style)
	{
		if(WaitBuildingGUI.Instance && WaitBuildingGUI.Instance.m_IsVisible
		   || InfoGUI.Instance && InfoGUI.Instance.m_IsVisible
		   || PopupGUI.Instance || RateMeGUI.Instance)
		{
			GUILayout.Label(text, style);
			return false;
		}
		return GUILayout.Button(text, style);
	}
	
	/// <summary>
	/// Eases AreaRect.y between 0 and minus its height (130) over k_Time: isComming true slides the
	/// area in, false slides it up out of view. SmoothStep clamps its factor, so the frame where
	/// m_T passes k_Time lands exactly on the end value.
	/// </summary>
	private IEnumerator Anim(bool isComming)
	{
		m_T = 0f;
		
		m_IsProceed = true;
		
		while(m_T < k_Time)
		{
			m_T += Time.deltaTime;
			
			if (isComming)
			{
				m_DecalY = Mathf.SmoothStep(AreaRect.height, 0f, m_T / k_Time);
			}
			else
			{
				m_DecalY = Mathf.SmoothStep(0f, AreaRect.height, m_T / k_Time);
			}
			
			AreaRect.y = -m_DecalY;
			
			if(m_T >= k_Time)
			{
				// After hiding outside a launch, this bar is disabled and the camera's
				// UpgradeShipGUI is enabled; during a launch m_IsProceed stays set.
				if(!isComming && !Warehouse.Instance.m_IsLaunch)
				{
					enabled = false;
					UpgradeShipGUI us = Camera.main.GetComponent<UpgradeShipGUI>();
					us.enabled = true;
					m_IsProceed = false;
				}
				else if(!Warehouse.Instance.m_IsLaunch)
				{
					m_IsProceed = false;
				}
			}
			yield return new WaitForEndOfFrame();
		} 
	}
		
	
	/// <summary>
	/// A left press inside this object's 2D collider starts a scroll drag and invalidates the
	/// event.
	/// </summary>
	public override void OnEventBegin( ActionEvent action )
	{
		base.OnEventBegin(action);
		if(!enabled){ return; }
		
		if(action.Action != InputManager.Action.MOUSE_LEFT){ return; }

		if(!collider2D.OverlapPoint(action.Position)){ return; }
		
		action.Invalidate();
		
		m_IsDragInventory = true;
		m_InitialPosDrag = action.Position;
	}

	
	public override void OnEventUpdate( ActionEvent action )
	{
		base.OnEventUpdate(action);
		if(!enabled){ return; }
		
		if(!m_IsDragInventory || action.Action != InputManager.Action.MOUSE_LEFT){ return; }
		
		action.Invalidate();
		// Adds the pointer's x movement since the last update to the scroll offset; UpdatePosGun
		// clamps it.
		Vector2 newPos = action.Position-m_InitialPosDrag;
		
		m_DecalSlide += newPos.x;
		m_InitialPosDrag = action.Position;
	}
	
	public override void OnEventEnd( ActionEvent action )
	{
		base.OnEventEnd(action);
		if(!enabled){ return; }
		if(!m_IsDragInventory || action.Action != InputManager.Action.MOUSE_LEFT){ return; }		
		action.Invalidate();
		
		// The release ends the drag, so later updates no longer scroll.
		m_IsDragInventory = false;
	}
		
}
