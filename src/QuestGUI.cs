/*
 * Drives the quest panel: it builds the quest set at start, slides the centred end-of-game panel
 * in horizontally, and turns the player's answer into a scene load or a return to play. Init
 * creates the Quests object, publishes it through the static Instance, loads saved progress and
 * hands it to the in-game quest view. Update runs the slide through ComputeWindowPos and updates
 * the quests every frame. OnGUI draws the panel only after ShowEndQuestGUI has set m_IsDisplayed
 * and cleared m_IsInGame, and only while no item or goal dialog is enabled.
 */
using UnityEngine;

public class QuestGUI : BaseScript 
{
	public static Quests Instance = null;

	public bool m_IsInGame = true;

	Quests m_Quests = null;
	Rect m_RectAreaInGame;
	Rect m_RectArea;
	bool m_IsDisplayed = false;
	float m_PosX;
	float k_Time = 0.5f;
	float m_Time;
	float m_LastTime = 0.5f;
	bool m_IsComing = true;
	/// <summary>
	/// Slide distance in pixels: half the screen width, but at least 600. For example, a 1920-wide
	/// screen gives 960.
	/// </summary>
	float m_DecalDist = Mathf.Max(Screen.width * 0.5f,600);
	private float m_RatioScreen = 1.0f;
	GUIStyle m_DarkScreen;

	private void Awake ()
	{
		m_RectArea = new Rect (0, 0, 550, 650);
		m_RectArea.x = Screen.width * 0.5f - m_RectArea.width * 0.5f;
		m_RectArea.y = Screen.height * 0.5f - m_RectArea.height * 0.5f;

		m_RectAreaInGame = new Rect(0,0,150,200);
		m_RectAreaInGame.x = Screen.width - m_RectAreaInGame.width;
		m_RectAreaInGame.y = 80;

		float tScreenRatio = (float) Screen.height / (float) Screen.width;
		// Height/width below 1.4 (a 1080x1920 landscape screen gives 0.5625) raises the divisor to
		// 1.3, which shrinks both GUI scales in this class.
		if (tScreenRatio < 1.4f)
		{
			m_RatioScreen = 1.3f;
		}

		// Starting with m_Time equal to k_Time means ComputeWindowPos does not animate until a
		// Show method resets m_Time to 0.
		m_Time = k_Time;
		m_PosX = m_DecalDist;
		m_RectArea.x += m_PosX;

		InputManager.Instance.AddListener(this,InputManager.Priority.CONSUMER);
	}

	protected override void Destroy()
	{
		base.Destroy ();
		InputManager.Instance.RemoveListener(this);
	}

	protected override void Init()
	{	
		base.Init ();
		m_Quests = new Quests (3);
		Instance = m_Quests;
		Saver.LoadQuests();
		m_LastTime = Time.realtimeSinceStartup;

		m_DarkScreen = Resources.Load<GUISkin>("GUI Skins/BasicSkin").GetStyle("DarkScreen");

		InGameQuestGUI.Instance.SetQuests(m_Quests);
	}

	public void ShowInGameQuestGUI()
	{
		m_IsDisplayed = true;
		m_IsInGame = true;
		m_Time = 0;
		m_LastTime = Time.realtimeSinceStartup;
		
	}
	public void ShowEndQuestGUI()
	{
		m_IsDisplayed = true;
		m_IsInGame = false;

		// Without a live player, quest state is reset. Otherwise every activated quest index that
		// is 0 or more and still in Normal state has its logo ratio set back to one.
		if (!Player.Instance || !Player.Instance.gameObject)
		{
			m_Quests.ResetState();
		}
		else
		{
			for (int i = 0; i < m_Quests.m_ActivatedQuest.Count; i++)
			{
				if (m_Quests.m_ActivatedQuest[i] >= 0)
				{
					Quest.State tState = m_Quests.m_Quests[m_Quests.m_ActivatedQuest[i]].m_State;
					if (tState == Quest.State.Normal)
					{
						m_Quests.m_Quests[m_Quests.m_ActivatedQuest[i]].SizeLogoRatio = Vector2.one;
					}
				}
			}
		}

		m_Time = 0;
		m_LastTime = Time.realtimeSinceStartup;
		
		ComputeWindowPos();
	}

	private void Update()
	{
		if (m_IsInGame && BattleField.Instance.CurrentState == BattleField.State.NONE)
			m_Quests.Disepear();

		ComputeWindowPos();
		
		m_Quests.UpdateGUI (m_IsInGame);

		if (m_IsInGame)
		{
			m_Quests.Update();
		}
	}

	private void ComputeWindowPos()
	{
		// Elapsed time is read from the real-time clock, so the slide still runs while
		// Time.timeScale is 0. RESUME restores the scale to 1 only after an answer. For example,
		// 0.25 s in gives tRatio 0.5, and SmoothStep puts m_PosX at half of m_DecalDist, which is
		// 480 on a 1920-wide screen.
		if (m_Time < k_Time)
		{
			m_Time = Time.realtimeSinceStartup - m_LastTime;
			float tRatio = m_Time / k_Time;
			if (m_IsComing) {
				m_PosX = Mathf.SmoothStep(m_DecalDist,0,tRatio);
			}
			else {
				m_PosX = Mathf.SmoothStep(0,-m_DecalDist,tRatio);
			}
			
			m_RectArea.x = Screen.width * 0.5f - m_RectArea.width * 0.5f;
			m_RectArea.x += m_PosX;

			// Once the outgoing slide finishes, the component removes itself.
			if (tRatio >= 1 && !m_IsComing)
			{
				Destroy(this);
			}
		}
	}
	
	private void OnGUI ()
	{
		//If the dialog is kwonw another dialog is displayed
		if
			(
			(NewItemGUI.Instance && NewItemGUI.Instance.enabled) ||
				(GoalGUI.Instance && GoalGUI.Instance.enabled)
				)
		{
			return;
		}

		if (m_IsInGame)
		{
		}
		else
		{
			QuestEndGameGUI();
		}
	}

	private void QuestInGameGUI()
	{
		GUI.depth = 10;
			
		GUI.matrix = Matrix4x4.TRS(
			-new Vector3((
			             ((m_RectAreaInGame.x + m_RectAreaInGame.width) * (Screen.width / 500f))
			             / m_RatioScreen - Screen.width),
		             ((m_RectAreaInGame.y - 50) * (Screen.width / 500f)) / m_RatioScreen),
			Quaternion.identity, 
			Vector3.one 
			* (Screen.width / 500f) / m_RatioScreen);
			
		m_Quests.InGameGUI(m_RectAreaInGame);
			
		GUI.matrix = Matrix4x4.identity;
		GUI.depth = 0;
	}
	
	private void QuestEndGameGUI()
	{
		if (!m_IsDisplayed || m_Quests == null)
			return;

		GUI.depth = 10;
		
		if (Player.Instance)
		{
			GUILayout.BeginArea(new Rect(0,0,Screen.width + 100,Screen.height + 100), m_DarkScreen);
			GUILayout.EndArea();
		}
		// Scales by Screen.width/600 divided by m_RatioScreen. The translation puts the panel's
		// centre at the screen centre, shifted horizontally by the scaled m_PosX, so only the
		// slide offset moves it.
		GUI.matrix = Matrix4x4.TRS( 
			-new Vector3(
		              (((m_RectArea.x - m_PosX + m_RectArea.width * 0.5f) 
		                * (Screen.width / 600f)) / m_RatioScreen 
			-Screen.width * 0.5f ), 
		             ((m_RectArea.y + m_RectArea.height * 0.5f) 
		              * (Screen.width / 600f)) / m_RatioScreen
		              - Screen.height * 0.5f), 
			Quaternion.identity, 
			Vector3.one * (Screen.width / 600f) / m_RatioScreen);
		
		Quests.AnswerQuest tValue = m_Quests.GUI(m_RectArea);
		
		// Every answer other than NONE first completes the pending quests and saves them. Only
		// then does it load the Game or Shop scene, or go back to the in-game quest view.
		if (tValue != Quests.AnswerQuest.NONE)
		{	
			m_Quests.CompleteQuestImediatly();
			Saver.SaveQuests();
			
			if (tValue == Quests.AnswerQuest.RETRY)
			{
				Time.timeScale = 1.0f;
				SoundManager.PlaySound("Sounds/click1",1.0f);
				LoadLevel.Load("Game");
			}
			else if (tValue ==  Quests.AnswerQuest.UPGRADE)
			{
				Time.timeScale = 1.0f;
				SoundManager.PlaySound("Sounds/click1",1.0f);
				LoadLevel.Load("Shop");
			}
			else if(tValue ==  Quests.AnswerQuest.RESUME)
			{
				Time.timeScale = 1.0f;
				ShowInGameQuestGUI();
				GoogleUniversalAnalytics.Instance.sendEventHit("Game","Resume",null,-1);
			}

		}

		
		GUI.matrix = Matrix4x4.identity;
		GUI.depth = 0;
	}

	public override void OnEventBegin(ActionEvent action)
	{
		base.OnEventBegin (action);
	}
}
