/*
 * Runs the hangar screen between missions. Init sets a screen ratio factor, resets the pool,
 * shrinks the player ship and registers for input. It then loads GUI styles, places a 500x130
 * button area at the bottom, starts the tutorial arrow coroutine and preloads a missile. Activate
 * freezes guns and ships, and while it is in effect touches are cancelled. OnGUI draws
 * Play and Menu buttons that slide in and out through Anim. Play runs Launch, which hides the
 * shop, lifts the ship and loads "Game"; tutorial progress is kept in PlayerPrefs keys.
 */
using UnityEngine;
using System.Collections;
using SmartLocalization;

public class Warehouse : BaseScript
{
    /// <summary>
    /// Assigned in Init only while still null, so the first instance to initialize keeps it.
    /// </summary>
    public static Warehouse Instance;
    /// <summary>
    /// If already true when Init runs, Activate is called at once; it also decides whether the
    /// three event handlers cancel touches.
    /// </summary>
    public bool m_WarehouseActivated = false;
    Spaceship m_Spaceship;
    GameObject m_Inventory;

    GUISkin m_GUISkin;
    GUIStyle m_ButtonStyle;
    GUIStyle m_ButtonPlayStyle;
    GUIStyle m_RedButtonStyle;
    GUIStyle m_GreenButtonStyle;
    GUIStyle m_AreaStyle;
    Rect RectArea;
    public Rect m_ButtonRect;
    string m_PlayText;
    string m_MenuText;

    /// <summary>
    /// Divides both the GUI scale and its offset in OnGUI; it stays 1 unless Init finds a
    /// height/width ratio below 1.4.
    /// </summary>
    float m_RatioScreen = 1f;
    float k_Time = 0.1f;
    /// <summary>
    /// Slide offset of the button area: 0 means fully shown, RectArea.height (130) means pushed
    /// just below the screen.
    /// </summary>
    float m_DecalY;
    float m_T;
    /// <summary>
    /// OnGUI draws nothing while this is false; only a finished slide-out clears it.
    /// </summary>
    bool m_IsVisible = true;
    /// <summary>
    /// True while Anim runs, so Update does not start a new slide-out every frame.
    /// </summary>
    bool m_IsProceed;
    /// <summary>
    /// Never cleared here, so Play starts only one launch.
    /// </summary>
    public bool m_IsLaunch;

    public GameObject m_TutoArrow;
    public GameObject m_TutoArrow2;

    /// <summary>
    /// Static fields outlive scene loads, so the shared ship list is emptied whenever this screen
    /// awakes.
    /// </summary>
    void Awake() {
        Spaceship.s_Spaceships.Clear();
    }

    protected override void Init()
    {
        // Example: 1080x1920 gives 1.78, so the factor stays 1; 1536x2048 gives 1.33, below 1.4,
        // so the factor becomes 1.3 and the GUI draws smaller.
        float ratioScreen = ((float) Screen.height / (float) Screen.width);

        if (ratioScreen < 1.4f)
        {
            m_RatioScreen = 1.3f;
        }

        // The pool is reset before the missile at the end of Init is loaded into it.
        Pool.Reset();
        base.Init ();

        if (Instance == null)
        {
            Instance = this;
        }

        m_Inventory = Inventory.Instance.gameObject;
        m_Spaceship = Player.Instance.Spaceship;
        // Multiplies the current scale, so every Init shrinks the ship by another third.
        m_Spaceship.transform.localScale = m_Spaceship.transform.localScale*0.66f;

        InputManager.Instance.AddListener(this,InputManager.Priority.WAREHOUSE);

        // Activate uses m_Inventory, so this call must stay after it is assigned.
        if (m_WarehouseActivated)
        {
            Activate();
        }

        m_GUISkin = Resources.Load<GUISkin>("GUI Skins/SpaceSkin");
        m_ButtonStyle = m_GUISkin.GetStyle("Button");
        m_ButtonPlayStyle = m_GUISkin.GetStyle("ButtonPlay");
        m_RedButtonStyle = m_GUISkin.GetStyle("RedButton");
        m_GreenButtonStyle = m_GUISkin.GetStyle("GreenButton");
        m_AreaStyle = m_GUISkin.GetStyle("BoxWarehouse");

        // Screen.width*(500/Screen.width) evaluates to 500, so the area is 500x130, centred
        // horizontally and resting on the bottom edge.
        RectArea = new Rect(0,0,Screen.width*(500f/Screen.width),130);
        RectArea.x = (Screen.width*0.5f)-(RectArea.width*0.5f);
        RectArea.y = Screen.height-RectArea.height;
        m_ButtonRect= new Rect(0,Screen.height,450,100);
        m_ButtonRect.y = m_ButtonRect.y-m_ButtonRect.height;
        Camera.main.transform.rotation = Quaternion.Euler(new Vector3(0,0,90));
        m_PlayText = LanguageManager.Instance.GetTextValue("Play");
        m_MenuText = LanguageManager.Instance.GetTextValue("Menu");

        StartCoroutine(TutoWarehouse());

        // Parks the preloaded missile far out of view at 10000 on every axis before handing it to
        // the pool.
        GameObject missile = Pool.Load("Prefabs/Bullets/Missile");
        missile.transform.position = Vector3.one*10000;
        Pool.Init(missile);
    }

    /// <summary>
    /// GetInt returns 0 for a missing key. On the first visit the warehouse arrow appears after 0.5
    /// s. On later visits the ship-upgrade arrow appears after 1 s, but only once TutoUpgradeGun is
    /// set and while TutoUpgradeShip is not. An open buy or upgrade GUI skips the arrow without
    /// setting any key, so it is tried again on the next visit.
    /// </summary>
    IEnumerator TutoWarehouse(){
        if (PlayerPrefs.GetInt("TutoWarehouse") == 1) {
            if (PlayerPrefs.GetInt("TutoUpgradeGun") == 0)
                yield break;

            if (PlayerPrefs.GetInt("TutoUpgradeShip") == 1)
                yield break;

            yield return new WaitForSeconds(1f);

            if (BuyGunGUI.Instance || (UpgradeShipGUI.Instance && UpgradeShipGUI.Instance.enabled) || UpgradeGunGUI.Instance)
                yield break;

            // The key is saved before the arrow is created, so it can appear only once.
            PlayerPrefs.SetInt("TutoUpgradeShip",1);
            PlayerPrefs.Save ();

            m_TutoArrow2 = Instantiate(Resources.Load<GameObject>("Prefabs/GUI/TutoArrowShipUpgrade")) as GameObject;
            m_TutoArrow2.SetActive(true);
            yield break;
        }
        yield return new WaitForSeconds(0.5f);

        if (BuyGunGUI.Instance || (UpgradeShipGUI.Instance && UpgradeShipGUI.Instance.enabled) || UpgradeGunGUI.Instance)
            yield break;

        m_TutoArrow = Instantiate(Resources.Load<GameObject>("Prefabs/GUI/TutoArrowWarehouse")) as GameObject;
        m_TutoArrow.SetActive(true);

        // Reached only if the arrow was shown; an earlier skip leaves the key at 0.
        PlayerPrefs.SetInt("TutoWarehouse",1);
        PlayerPrefs.Save ();  
    }

    protected override void Destroy()
    {
        base.Destroy();
        InputManager.Instance.RemoveListener(this);
    }

    /// <summary>
    /// Disables every Gun and every Spaceship except AimMech ones. The anchor circles are shown
    /// only when the gun shop is not active.
    /// </summary>
    public void Activate()
    {
        m_WarehouseActivated = true;
        m_Inventory.SetActive(true);
        if (GunShop.Instance)
            GunShop.Instance.gameObject.SetActive(true);

        Gun[] guns = FindObjectsOfType<Gun>();
        foreach (Gun gun in guns)
        {
            gun.enabled = false;
        }

        Spaceship[] spaceships = FindObjectsOfType<Spaceship>();
        foreach(Spaceship spaceship in spaceships)
        {
            if (spaceship is AimMech)
                continue;

            spaceship.enabled = false;
        }

        if (GunShop.Instance && GunShop.Instance.m_IsActive)
            return;

        Anchor[] anchors = FindObjectsOfType<Anchor>();
        foreach (Anchor anchor in anchors)
        {
            anchor.transform.FindChild("circle-02").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Does not re-enable the guns and ships that Activate disabled.
    /// </summary>
    public void Deactivate()
    {
        m_WarehouseActivated = false;
        m_Inventory.SetActive(false);
        GunShop.Instance.gameObject.SetActive(false);
    }

    /// <summary>
    /// Touches are cancelled at begin, update and end, so no phase of one gets through while
    /// the hangar is active.
    /// </summary>
    public override	void OnEventBegin(ActionEvent action)
    {
        base.OnEventBegin(action);
        if (m_WarehouseActivated && action.Action == InputManager.Action.MOUSE_LEFT)
        {
            action.Invalidate();
        }
    }

    public override void OnEventUpdate(ActionEvent action)
    {
        base.OnEventUpdate(action);
        if (m_WarehouseActivated && action.Action == InputManager.Action.MOUSE_LEFT)
        {
            action.Invalidate();
        }
    }

    public override void OnEventEnd(ActionEvent action)
    {
        base.OnEventEnd(action);

        if (m_WarehouseActivated && action.Action == InputManager.Action.MOUSE_LEFT)
        {
            action.Invalidate();
        }
    }


    /// <summary>
    /// Eases m_DecalY over k_Time (0.1 s). Example: at m_T 0.05 SmoothStep is at its midpoint, 65.
    /// Coming in runs from 130 to 0; going out runs from 0 to 130 and hides the area on the last
    /// step.
    /// </summary>
    IEnumerator Anim(bool isComming)
    {
        m_T = 0;
        m_IsVisible = true;
        m_IsProceed = true;
        while(m_T < k_Time)
        {
            m_T+=Time.deltaTime;

            if (isComming)
                m_DecalY = Mathf.SmoothStep(RectArea.height,0,m_T/k_Time);
            else
                m_DecalY = Mathf.SmoothStep(0,RectArea.height,m_T/k_Time);

            // y = Screen.height - 130 + offset, so an offset of 130 puts the area just below the
            // screen.
            RectArea.y = Screen.height - RectArea.height+m_DecalY;

            if (m_T>=k_Time && !isComming)
                m_IsVisible = false;

            yield return new WaitForEndOfFrame();
        }
        m_IsProceed = false;
    }

    /// <summary>
    /// Slides the area back in; Anim sets m_IsVisible to true at its start.
    /// </summary>
    public void Renable()
    {
        StartCoroutine(Anim(true));
    }

    void Update(){
        UpgradeTree.UpdateUpgradingTrees ();

        // Once the gun shop leaves its main menu, the area slides out; afterwards m_IsVisible is
        // false, so it does not retrigger.
        if (!GunShop.Instance.m_IsShowMainMenu && m_IsVisible && !m_IsProceed)
            StartCoroutine(Anim(false));
    }

    void OnGUI()
    {
        if (!m_IsVisible)
            return;

        if (UpgradeShootTest.Instance.m_ShootTestActivated)
            return;

        if (NewCashShop.Instance && NewCashShop.Instance.gameObject.activeInHierarchy)
            return;

        // Scale is Screen.width/500/m_RatioScreen. Example: width 1000 and ratio 1 give scale 2;
        // the area centre x 500 maps to 1000-500=500, the screen centre. Subtracting m_DecalY
        // fixes the anchor to the bottom edge, so the area shifts by the offset times the scale.
        GUI.matrix = Matrix4x4.TRS(-new Vector3((((RectArea.x + RectArea.width*0.5f) * (Screen.width/500f)) / m_RatioScreen) - Screen.width*0.5f, (((RectArea.y + RectArea.height - m_DecalY)* (Screen.width/500f)) / m_RatioScreen) - Screen.height),Quaternion.identity, Vector3.one*(Screen.width/500f) / m_RatioScreen);

        GUILayout.BeginArea (RectArea,m_AreaStyle);

        if (GUIButton(m_PlayText,m_GreenButtonStyle))
        {
            SoundManager.PlaySound("Sounds/click1",1f);
            SoundManager.PlaySound("Sounds/Speed/speed_01",1f);
            StartCoroutine(Launch());
        }

        if (GUIButton(m_MenuText,m_RedButtonStyle))
        {
            SoundManager.PlaySound("Sounds/click1",1f);
            StartCoroutine(WaitLoad("MainMenu",0.4f));
        }

        GUILayout.EndArea ();

        // GUI.matrix is global, so it is reset for any other OnGUI drawing.
        GUI.matrix = Matrix4x4.identity;
    }

    /// <summary>
    /// While a waiting, info, popup or rate-me GUI is up, the text is drawn as a label in the same
    /// style and false is returned, so the button looks the same but cannot be pressed.
    /// </summary>
    bool GUIButton(string text, GUIStyle style, GUILayoutOption options) {
        if ((WaitBuildingGUI.Instance && WaitBuildingGUI.Instance.m_IsVisible) || (InfoGUI.Instance && InfoGUI.Instance.m_IsVisible) || PopupGUI.Instance || RateMeGUI.Instance)
        {          
            GUILayout.Label(text, style, options);
            return false;
        }
        return GUILayout.Button(text, style, options);
    }

    bool GUIButton(string text, GUIStyle style) {
        if ((WaitBuildingGUI.Instance && WaitBuildingGUI.Instance.m_IsVisible) || (InfoGUI.Instance && InfoGUI.Instance.m_IsVisible) || PopupGUI.Instance || RateMeGUI.Instance)
        {          
            GUILayout.Label(text, style);
            return false;
        }
        return GUILayout.Button(text, style);
    }

    /// <summary>
    /// Slides the buttons out and removes the armory buttons. It starts the inventory and shop
    /// tweens, reparents the shadows to the player and hides gun levels and anchor circles. It then
    /// lifts the player from y 0 to 10 over one second before loading "Game".
    /// </summary>
    IEnumerator Launch(){
        if (!m_IsLaunch)
        {
            float t = 0;
            float kt = 1;
            m_IsLaunch = true;

            StartCoroutine(Anim(false));

            OpenArmoryButton[] oabs = FindObjectsOfType<OpenArmoryButton>();
            foreach (OpenArmoryButton oab in oabs)
            {
                Destroy(oab.gameObject);
            }

            m_Inventory.GetComponent<TweenPosition>().enabled = true;
            GunShop.Instance.GetComponent<TweenPosition>().enabled = true;
            // Shadows become a child of the player, so they rise with the ship.
            GameObject.Find("Shadows").transform.parent = Player.Instance.transform;

            GunLevel[] gls = FindObjectsOfType<GunLevel>();
            Anchor[]ans = FindObjectsOfType<Anchor>();

            foreach (GunLevel gl in gls)
            {
                gl.gameObject.SetActive(false);
            }
            foreach (Anchor an in ans)
            {
                an.transform.FindChild("circle-02").gameObject.SetActive(false);
            }


            while(t<kt)
            {
                t+= Time.deltaTime;

                // SmoothStep clamps t, so a frame that overshoots 1 still ends exactly at y 10.
                Player.Instance.transform.position = new Vector3(0,Mathf.SmoothStep(0,10,t/kt),0);

                yield return new WaitForEndOfFrame();
            }

            LoadLevel.Load("Game");
        }
    }

    IEnumerator WaitLoad(string level,float wait)
    {
        yield return new WaitForSeconds(wait);
        LoadLevel.Load(level);
    }
}
