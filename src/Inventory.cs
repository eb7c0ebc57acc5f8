/*
 * Shows the player's stored guns on a child "Slide" object 0.75 units apart and lets the row
 * scroll by dragging. Saver.LoadInventory runs in Init. AddGun and RemoveGun only mark the list
 * dirty; Update eases guns and slide toward their slots, then saves at most once per frame. Guns
 * being dragged by their DragAndDrop component are skipped by the layout, and enabling or
 * disabling this component shows or hides every listed gun.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using ObjUnity3D;

public class Inventory : BaseScript
{
	public static Inventory Instance;
	
	private Vector2	m_Position;

	private GameObject	m_Slide;
	private GUISkin	m_GUISkin;
	private GUIStyle	m_ButtonStyle;
	private bool		m_IsUpdateToSave;
	public GameObject	m_TutoArrow;
	public Rect	m_ButtonRect;
	
	private List<GameObject> m_Guns = new List<GameObject>();
	public List<GameObject> Guns { get{ return m_Guns;} set{ m_Guns = value;} }
	
	private bool		m_IsDragInventory;
	private Vector2	m_InitialPosDrag;
	private float	m_DecalSlide;
	
	void Awake()
	{
		// Set in Awake, and only by the first Inventory.
		if(Instance ==null) Instance = this;
	}
	protected override void Init() {
		base.Init();
		
		m_Slide 					= new GameObject("Slide");
		m_Slide.transform.parent	= transform;
		m_Slide.transform.localPosition = Vector3.zero + Vector3.up * -0.05f;
		Saver.LoadInventory();
		//Gui Style
		m_GUISkin 		= Resources.Load<GUISkin>("GUI Skins/BasicSkin");
		m_ButtonStyle 	= m_GUISkin.GetStyle("Button");
		
		InputManager.Instance.AddListener(this, InputManager.Priority.DRAG_SLIDE);
		// ButtonBlocker reads Instance.m_ButtonRect to swallow presses on that button.
		gameObject.AddComponent<ButtonBlocker>();
		
		// Computed after Saver.LoadInventory with the gun shop's rule: 0 below 10 guns, otherwise
		// (count-1)*1000 for UpdatePosGun to clamp.
		m_DecalSlide = (m_Guns.Count < 10 ? 0 : 1) * (m_Guns.Count-1) * 1000;
	}
	
	protected override void Destroy() {
		base.Destroy();
		InputManager.Instance.RemoveListener(this);
	}	
	
	/// <summary>
	/// Shows the inventory arrow at most once; it closes the gun shop first and leaves the
	/// preference unset if another shop dialog is open after the wait.
	/// </summary>
	private IEnumerator TutoInventory()
    { 
        if (PlayerPrefs.GetInt("TutoInventory") == 1) { yield break; }

        GunShop.Instance.Deactivate();

        yield return new WaitForSeconds(1);
        if (BuyGunGUI.Instance
            || (UpgradeShipGUI.Instance && UpgradeShipGUI.Instance.enabled)
            || UpgradeGunGUI.Instance)
            yield break;

        m_TutoArrow = Instantiate(Resources.Load<GameObject>("Prefabs/GUI/TutoArrowInventory")) as GameObject;
        m_TutoArrow.SetActive(true);

        PlayerPrefs.SetInt("TutoInventory", 1);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Gives each gun a DragAndDrop, halves its scale and lays it out: four guns sit at 0, 0.75,
    /// 1.5 and 2.25, decalX ends at 3, and the slide moves to -(3-0.75)*0.5 = -1.125 to centre
    /// them.
    /// </summary>
    public void LoadGuns()
	{
		foreach(GameObject gun in m_Guns)
		{
			gun.AddComponent<DragAndDrop>();
		}

		float decalX = 0f;
		float decalGun = 0.75f;

		foreach(GameObject gun in m_Guns)

		{
			gun.transform.localScale *= 0.5f;
			gun.transform.parent 			= m_Slide.transform;
			gun.transform.localPosition 	= new Vector3(decalX, 0f, 0f);
			decalX += decalGun;
		}
		
		m_Slide.transform.localPosition = new Vector3(-(decalX-decalGun) * 0.5f, m_Slide.transform.localPosition.y, m_Slide.transform.localPosition.z);
	}
	
	public void GoNowOnYourPosition(Gun gun)
	{
		float x = 0f ;
		// Slot x is the list index times the 0.75 spacing.
		x = Guns.FindIndex(g => g.GetComponent<Gun>() == gun) * 0.75f;
		gun.transform.localPosition = new Vector3(x, 0f, 0f);
	}
	
	private void UpdatePosGun()
	{
		float decalX = 0f;
		float decalGun = 0.75f;
		foreach(GameObject gun in m_Guns)
		{
			// A gun being dragged keeps its own parent and position.
			if(!gun.GetComponent<DragAndDrop>().IsDragging)
			{
				gun.transform.parent 			= m_Slide.transform;
				
				float sign = Mathf.Sign(decalX - gun.transform.localPosition.x);
				
				gun.transform.localPosition +=  new Vector3( decalX - gun.transform.localPosition.x, - gun.transform.localPosition.y, 0f).normalized * Time.deltaTime * 10f;
				if(Mathf.Sign(decalX - gun.transform.localPosition.x) != sign) { gun.transform.localPosition = new Vector3(decalX, 0f, 0f);}
				
				// The overshoot snap checks x only, so y snaps to 0 once it is within 0.2 of the
				// row.
				if(Mathf.Abs(gun.transform.localPosition.y) < 0.2f)
				{ gun.transform.localPosition = new Vector3(gun.transform.localPosition.x, 0f, 0f); }
			}
			decalX += decalGun;
		}
		
		decalX = (m_Guns.Count - 1) * decalGun;
		decalX *= -0.5f;
		
		// Unlike the gun shop, the button height here is not scaled by Screen.width/500.
		var max = (Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height * 0.5f
			                                                                    -(m_ButtonRect.height+40f), 0))
		                                                - Camera.main.ScreenToWorldPoint(Vector2.zero)).x;
		
		if(-decalX + max > 0f)
			m_DecalSlide = Mathf.Clamp(m_DecalSlide, decalX-max, -decalX + max);
		else
			m_DecalSlide = Mathf.Clamp(m_DecalSlide, -decalX + max, decalX-max);
		decalX += m_DecalSlide;
		
		float sign2 = Mathf.Sign(decalX - m_Slide.transform.localPosition.x);
		m_Slide.transform.localPosition +=  new Vector3( decalX- m_Slide.transform.localPosition.x,0f, 0f).normalized * Time.deltaTime * 10f;
		if(Mathf.Sign(decalX - m_Slide.transform.localPosition.x) != sign2)
		{
			m_Slide.transform.localPosition = new Vector3(decalX, m_Slide.transform.localPosition.y, m_Slide.transform.localPosition.z);
		}
	}
	
	/// <summary>
	/// Inserts by world x like the gun shop. A gun without DragAndDrop is new here, so it gets one
	/// and starts the tutorial.
	/// </summary>
	public void AddGun(GameObject gun)
	{
		if(!gun.GetComponent<DragAndDrop>())
		{
			gun.AddComponent<DragAndDrop>();
			StartCoroutine(TutoInventory());
		}
		gun.transform.parent = m_Slide.transform;
		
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
		
		// Saving waits for Update, so several changes in one frame are saved once.
		m_IsUpdateToSave = true;
		
	}
	
	public void RemoveGun(GameObject gun)
	{
		m_Guns.Remove(gun);
		m_IsUpdateToSave = true;
	}
	
	void Update() { 

	
		UpdatePosGun();
		if(m_IsUpdateToSave)
		{
			Saver.SaveInventory();
			m_IsUpdateToSave = false;
		}
		
	}
	
	void OnEnable()
	{
		foreach(GameObject gun in m_Guns)
		{
			gun.gameObject.SetActive(true);
		}
	}
	
	void OnDisable()
	{
		foreach(GameObject gun in m_Guns)
		{
			gun.gameObject.SetActive(false);
		}
	}
			
		
		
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
		
		m_IsDragInventory = false;
	}
}
