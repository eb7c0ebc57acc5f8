/*
 * Shows the game-over results panel. Init adds half the distance to the score, credits the gold
 * crystals to the pocket and saves, sizes the off-screen slide offset, loads localized strings and
 * sends analytics. After a one-second wait, WaitToDisplay enables drawing and restarts the timer,
 * and Update slides the panel in from the right over k_Time. After that, m_TimeCrystals drives the
 * crystal counter's animation. OnGUI draws score, distance and record rows and saves any new best.
 * The OK button starts the slide-out, after which the component removes itself and shows the
 * leaderboard. Every input event is invalidated while it exists.
 */
using UnityEngine;
using System.Collections;
using SmartLocalization;

public class StatsEndGame : BaseScript
{
	public int m_Dist;
	public int m_NbGoldCrystal;
	public int m_Score;

	GUISkin m_GUISkin;

	GUIStyle m_AreaStyle;
	GUIStyle m_ButtonStyle;

	GUIStyle m_TextTitleStyle;
	GUIStyle m_TextLabelStyle;
	GUIStyle m_TextLabelScoreStyle;
	GUIStyle m_TextLabelResultStyle;
	GUIStyle m_TextLabelResultScoreStyle;
	GUIStyle m_TextLabelResultStyleCrystal;
	GUIStyle m_TextLabelResultStyleBlue;
	GUIStyle m_MiddleBoxStyle;
	GUIStyle m_IconStyle;
	Rect m_AreaRect;

	Texture m_GoldCristal;

	bool m_IsDisplayed = false;

	float k_Time = 0.5f;
	float m_PosX = 0;
	float m_Time = 0;
	bool m_IsComing = true;
	int m_DistGold = 0;

	float m_TimeCrystals = 0;
	/// <summary>
	/// This is the slide distance: half the screen width, but never less than 600.
	/// </summary>
	float m_DecalDist = Mathf.Max(Screen.width * 0.5f, 600);

	float m_RatioScreen = 1;

	string m_GameOverText;
	string m_DistanceText;
	string m_ScoreText;
	string m_RecordText;
	string m_YouGotText;
	string m_OkText;
	string m_KmText;

	protected override void Init ()
	{
		base.Init ();
		// For example, a score of 1000 with a distance of 3000 becomes 2500.
		m_Score += m_Dist / 2;

        float ratioScreen = (float)Screen.height / Screen.width;
        if (ratioScreen < 1.4f)
        {
            m_RatioScreen = 1.3f;
        }

		m_GUISkin  = Resources.Load<GUISkin>("GUI Skins/SpaceSkin");
		UpdateStyles();
		UpdateRects();

		m_GoldCristal = Resources.Load<Texture>("Sprites/Crystals/GoldCrystal");

		InputManager.Instance.AddListener(this, InputManager.Priority.MENU);

		StartCoroutine (WaitToDisplay ());
		

		m_DistGold = m_Dist / 10000;

		// The crystals are added and saved as soon as the panel is created, before it is shown.
		CrystalPocket.Gold += m_NbGoldCrystal;
		Saver.SavePocket();

		// At 400 px wide the offset is 600*550/400 = 825, so the 550-wide panel still starts off
		// screen. At 1620 px it is 810*1620/810 = 1620.
		if(Screen.width < m_AreaRect.width)
		{
			m_DecalDist *= m_AreaRect.width / Screen.width;
		}
	    else if(Screen.width > 800)
		{
            m_DecalDist *= Screen.width / 810f;
		}

		m_DecalDist *= m_RatioScreen;

		// Setting m_Time to k_Time keeps Update from animating until WaitToDisplay resets it.
		// Meanwhile the panel is parked at the offset.
		m_Time = k_Time;
		m_PosX = m_DecalDist;
		m_AreaRect.x += m_PosX;

		m_GameOverText = LanguageManager.Instance.GetTextValue("GameOver");
		m_DistanceText = LanguageManager.Instance.GetTextValue("Distance");
		m_ScoreText = LanguageManager.Instance.GetTextValue("Score");
		m_RecordText = LanguageManager.Instance.GetTextValue("Record");
		m_YouGotText = LanguageManager.Instance.GetTextValue("YouGot");
		m_OkText = LanguageManager.Instance.GetTextValue("OK");
		m_KmText = LanguageManager.Instance.GetTextValue("Km");

		GoogleUniversalAnalytics.Instance.sendEventHit("Game", "GameOver", "Stage", BattleField.Instance.m_SurvivalLvl*10 + (BattleField.Instance.m_CurrentStage));
		GoogleUniversalAnalytics.Instance.sendEventHit("Game", "GameOver", "Distance", (int)BattleField.Instance.m_CurrentDist);
		GoogleUniversalAnalytics.Instance.sendEventHit("Game", "GameOver", "Crystals", m_NbGoldCrystal);

	}

	IEnumerator WaitToDisplay()
	{
		yield return new WaitForSeconds(1f);

		m_Time = 0;
        m_IsDisplayed = true;	
	}

	void UpdateStyles()
	{
		m_AreaStyle = m_GUISkin.GetStyle("Box");
		m_ButtonStyle = m_GUISkin.GetStyle("GreenButton");
		m_TextTitleStyle = m_GUISkin.GetStyle("TitleGun");
		m_TextLabelStyle = m_GUISkin.GetStyle("InfoLabel");
		m_TextLabelResultStyle = m_GUISkin.GetStyle("InfoLabelResult");
		m_TextLabelScoreStyle = m_GUISkin.GetStyle("InfoLabelScore");
		m_TextLabelResultScoreStyle = m_GUISkin.GetStyle("InfoLabelResultScore");
		m_TextLabelResultStyleCrystal = m_GUISkin.GetStyle("BigBasicText");
		m_TextLabelResultStyleBlue = m_GUISkin.GetStyle("InfoLabelResultBlue");
		m_MiddleBoxStyle = m_GUISkin.GetStyle("MiddleBox");
		m_IconStyle = m_GUISkin.GetStyle("IconStatEndScreen");
	}

    protected override void Destroy ()
    {
        base.Destroy ();

        InputManager.Instance.RemoveListener(this);
    }

    void UpdateRects()
	{
		m_AreaRect = new Rect();
		m_AreaRect.width = 550;
		m_AreaRect.height = 700;
		m_AreaRect.x = Screen.width*0.5f - m_AreaRect.width*0.5f;
		m_AreaRect.y = Screen.height*0.5f - m_AreaRect.height*0.5f;
	}

	void Update()
	{
		if(m_Time < k_Time)
		{
			m_Time += Time.deltaTime;
			float ratio = m_Time/k_Time;
			
			if(m_IsComing)
			{ 
				// The slide-in moves from the offset to 0, and the slide-out moves from 0 to minus
				// the offset.
				m_PosX = Mathf.SmoothStep(m_DecalDist,0f,ratio);
			}
			else
			{
				m_PosX = Mathf.SmoothStep(0f, -m_DecalDist, ratio);
			}

			m_AreaRect.x = Screen.width*0.5f - m_AreaRect.width*0.5f;
			m_AreaRect.x += m_PosX;
			
			// Only this component is destroyed, and the leaderboard GUI is activated in its place.
			if(ratio >= 1 && !m_IsComing)
			{
				Destroy (this);
				NewLeaderBoardGUI.Instance.gameObject.SetActive(true);
			}
		}
		else
		{
			m_TimeCrystals += Time.deltaTime;
		}
	}

	void OnGUI()
	{

        if (!m_IsDisplayed) return;

        // SmoothStep clamps its input, so the count shows 0 for the first second after the
        // slide-in. It then climbs to the full count by the second second.
        float ratio = (m_TimeCrystals - 1f) / 1f;


        GUI.depth = 10;

		// Scales by Screen.width/600 (reduced by m_RatioScreen) and translates so the panel's rest
		// centre lands at the screen centre. m_PosX is still applied through m_AreaRect, so the
		// slide shows. At 1200 px wide the scale is 2.
		GUI.matrix = Matrix4x4.TRS(-new Vector3((m_AreaRect.x - m_PosX + m_AreaRect.width * 0.5f)*(Screen.width/600f)/m_RatioScreen - Screen.width*0.5f, (m_AreaRect.y + m_AreaRect.height * 0.5f)*(Screen.width/600f)/m_RatioScreen - Screen.height*0.5f), Quaternion.identity, Vector3.one * (Screen.width/600f)/m_RatioScreen);

		GUILayout.BeginArea(m_AreaRect, m_AreaStyle);
		GUILayout.Label(m_GameOverText, m_TextTitleStyle);

		GUILayout.BeginHorizontal(m_MiddleBoxStyle);
        GUILayout.Label(m_ScoreText, m_TextLabelScoreStyle);
        GUILayout.Label(m_Score.ToString(), m_TextLabelResultScoreStyle);
        GUILayout.EndHorizontal();


        // This check runs on every GUI event, but it only writes and saves when the score beats
        // the stored best. The same pattern is used for distance below.
        if (Saver.RecordsData.Instance.m_BestScore < m_Score)
        {
            Saver.RecordsData.Instance.m_BestScore = m_Score;
            Saver.SaveRecords();
        }

        GUILayout.BeginHorizontal(m_MiddleBoxStyle);
        GUILayout.Label(m_RecordText, m_TextLabelStyle);
        GUILayout.Label(Saver.RecordsData.Instance.m_BestScore.ToString(), m_TextLabelResultStyle);
        GUILayout.EndHorizontal();

        GUILayout.FlexibleSpace();

        GUILayout.BeginHorizontal(m_MiddleBoxStyle);
        GUILayout.Label(m_DistanceText, m_TextLabelStyle);
        GUILayout.Label(m_Dist + " " + m_KmText, m_TextLabelResultStyle);
        GUILayout.EndHorizontal();

		if (Saver.RecordsData.Instance.m_BestDistance < m_Dist)
        {
            Saver.RecordsData.Instance.m_BestDistance = m_Dist;
            Saver.SaveRecords();
        }
		
		GUILayout.BeginHorizontal(m_MiddleBoxStyle);
		GUILayout.Label(m_RecordText, m_TextLabelStyle);
		GUILayout.Label(Saver.RecordsData.Instance.m_BestDistance + " " + m_KmText, m_TextLabelResultStyle);
		GUILayout.EndHorizontal();

		GUILayout.FlexibleSpace();

		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label(m_YouGotText, m_TextLabelResultStyleCrystal);
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal(m_MiddleBoxStyle);
		GUILayout.FlexibleSpace();
		GUILayout.Label(((int)Mathf.SmoothStep(0, m_NbGoldCrystal, ratio)).ToString(), m_TextLabelResultStyleCrystal, GUILayout.MinWidth(100f));
		GUILayout.Label(m_GoldCristal, m_IconStyle);
		GUILayout.Space (25f);
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();

		GUILayout.FlexibleSpace();
	
		// OK restarts the timer with m_IsComing false, which makes Update play the slide-out.
		if(GUILayout.Button(m_OkText, m_ButtonStyle))
		{
			SoundManager.PlaySound("Sounds/click1");
			m_Time = 0;
			m_IsComing = false;
		}

		GUILayout.EndArea();
		GUI.matrix = Matrix4x4.identity;
		GUI.depth = 0;
	}
	        
	
	public override void OnEventBegin(ActionEvent action)
	{
		base.OnEventBegin (action);
		
		// Every begin, update and end event is invalidated, not only those over the panel.
		action.Invalidate();
	}

	public override void OnEventUpdate(ActionEvent action)
	{
		base.OnEventUpdate (action);
		
        action.Invalidate();
	}

	public override void OnEventEnd(ActionEvent action)
	{
		base.OnEventEnd (action);

        action.Invalidate();
	}
}
