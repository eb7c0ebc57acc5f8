/*
 * Keeps a fixed catalogue of quests and a small set of active slots, and draws them with Unity's
 * immediate-mode GUI. Quests stores indices into m_Quests in m_ActivatedQuest, with -1 marking a
 * slot that has nothing left to show. Update grants rewards and moves running quests out of
 * Normal, while UpdateGUI advances each quest's one-second animation states and, between runs,
 * swaps finished quests for the next unfinished one. Quest holds the shared state machine and
 * drawing, and subclasses supply progress tracking through Update, CheckIsCompleted and the
 * description properties. The serializable QuestData classes copy a subclass's progress field into
 * a save record and back.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using SmartLocalization;

/// <summary>
/// Owns the quest catalogue and the active slots; the methods that reach quests through
/// m_ActivatedQuest skip negative entries, so a -1 slot is never used to index m_Quests.
/// </summary>
public class Quests
{
    //Data
	static GUISkin 	m_GUISkin;
	static GUIStyle m_AreaStyle;
	static GUIStyle m_ButtonStyle;
	static GUIStyle m_GreenButtonStyle;
	static GUIStyle m_TextTitleStyle;
    static GUIStyle EmptyBarStyle;
    static GUIStyle BlueBarStyle;
    static GUIStyle TextBarStyle;

    static string m_QuestsText;
    static string m_RetryText;
    static string m_UpgradesText;
    static string m_ResumeText;
    static string m_QuestsCompleted;
	
#region Quest GUI	
    /// <summary>
    /// Runs once before the class is first used, so the skin, styles and localized button texts are
    /// loaded a single time and shared; the strings keep the language that was active at that
    /// moment.
    /// </summary>
    static Quests()
    {
        m_GUISkin = Resources.Load("GUI Skins/SpaceSkin") as GUISkin;
        m_AreaStyle = m_GUISkin.GetStyle("Box");
        m_ButtonStyle = m_GUISkin.GetStyle("Button");
        m_GreenButtonStyle = m_GUISkin.GetStyle("GreenButton");
        m_TextTitleStyle = m_GUISkin.GetStyle("TitleGun");
        // The bar styles are copied with new GUIStyle so that zeroing fixedHeight below changes
        // only these copies, not the styles held by the shared skin.
        EmptyBarStyle = new GUIStyle(m_GUISkin.GetStyle("EmptyBar"));
        BlueBarStyle = new GUIStyle(m_GUISkin.GetStyle("BlueBar"));
        TextBarStyle = new GUIStyle(m_GUISkin.GetStyle("TextBarQuest"));
        // A fixedHeight of zero leaves the height to the Rect given to BeginArea, so the bar is as
        // tall as the 30-pixel area QuestsBar builds.
        EmptyBarStyle.fixedHeight = BlueBarStyle.fixedHeight = 0;

        m_QuestsText = LanguageManager.Instance.GetTextValue("Quests");
        m_RetryText = LanguageManager.Instance.GetTextValue("Retry");
        m_UpgradesText = LanguageManager.Instance.GetTextValue("Upgrades");
        m_ResumeText = LanguageManager.Instance.GetTextValue("Resume");
        m_QuestsCompleted = LanguageManager.Instance.GetTextValue("QuestsCompleted");
    }

    public enum AnswerQuest { NONE, RETRY, UPGRADE, RESUME};
    /// <summary>
    /// Draws the quest menu inside area and reports which button was pressed during this GUI event,
    /// or NONE. Active quests are drawn in slot order between two flexible spaces, so the list sits
    /// between the progress bar and the buttons.
    /// </summary>
    public AnswerQuest GUI(Rect area)
    {
        AnswerQuest ret = AnswerQuest.NONE;
        GUILayout.BeginArea(area, m_AreaStyle);

        GUILayout.Label(m_QuestsText, m_TextTitleStyle);
        QuestsBar(area);
        GUILayout.FlexibleSpace();

        foreach (int elem in m_ActivatedQuest)
        {
            if (elem < 0)
                continue;
            m_Quests[elem].OnGUI();
        }

        GUILayout.FlexibleSpace();
        GUILayout.BeginHorizontal();
            if (GUILayout.Button(m_RetryText, m_ButtonStyle))
            {
                ret = AnswerQuest.RETRY;
            }
            
			// Without a Player instance, Upgrades gets the green style; Resume is drawn only when
			// a player exists.
			if (GUILayout.Button(m_UpgradesText, Player.Instance ? m_ButtonStyle:m_GreenButtonStyle))
			{
				ret = AnswerQuest.UPGRADE;
			}
        GUILayout.EndHorizontal();

        if (Player.Instance)
        {
            if (GUILayout.Button(m_ResumeText, m_GreenButtonStyle))
			{
				ret = AnswerQuest.RESUME;
			}
        }

        GUILayout.EndArea();
        return ret;
    }
#endregion

    /// <summary>
    /// Draws the overall progress bar: an empty track 115 pixels narrower than area, centred
    /// horizontally at y = 100, with a blue fill sized by the fraction of completed quests.
    /// </summary>
    void QuestsBar(Rect area)
    {
        Rect temp = new Rect(0, 0, area.width - 115, 30.0f);
        temp.x = area.width * 0.5f - temp.width * 0.5f;
        temp.y = 100;
        GUILayout.BeginArea(temp, EmptyBarStyle);
        // Fill width in pixels: with a 500-pixel track and 6 of 60 quests completed, val = 0.1 *
        // 500 = 50.
        float val = (float)m_CompletedQuestCount / (float)m_Quests.Count;
        val *= temp.width;
        
        if (val > 0)
        {
            // A non-zero fill below 18 pixels is raised to 18 so a little progress stays visible;
            // 1 of 60 on a 500-pixel track gives about 8.3, drawn as 18. Zero progress draws no
            // fill.
            if (val < 18)
                val = Mathf.Max(val, 18);
            GUILayout.BeginArea(new Rect(0, 0, val, temp.height), BlueBarStyle);
            GUILayout.EndArea();
        }
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        // Centred label such as "6/60" followed by the localized completed text.
        GUILayout.Label(m_CompletedQuestCount.ToString() + "/" + m_Quests.Count.ToString() + " " + m_QuestsCompleted, TextBarStyle);
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.EndArea();
    }


    /// <summary>
    /// Draws the compact in-run row of each non-empty slot, starting 10 pixels below the top of
    /// area.
    /// </summary>
    public void InGameGUI(Rect area)
    {
        GUILayout.BeginArea(area);
        GUILayout.Space(10);
        foreach (int elem in m_ActivatedQuest)
        {
            if (elem < 0)
                continue;
            m_Quests[elem].InGameGUI();
        }
        GUILayout.EndArea();
    }

    /// <summary>
    /// Refills slots left at -1 with the next unfinished, inactive quest; a slot stays -1 if none
    /// remains. The chosen quest keeps whatever state it already has.
    /// </summary>
    public void RestoreMissedQuests()
    {
        for (int i = 0; i < m_ActivatedQuest.Count; i++)
        {
            if (m_ActivatedQuest[i] < 0)
            {
                m_ActivatedQuest[i] = GetNextQuestIndex();
            }
        }
    }
    
    /// <summary>
    /// Puts each active quest back into Normal with its timer and logo scale reset; which quests
    /// are active and their completion flags are not changed.
    /// </summary>
    public void ResetState()
    {
        foreach(int index in m_ActivatedQuest)
        {
            if (index < 0)
                continue;
            Quest quest = m_Quests[index];
            quest.ResetState();
        }
    }
    
    /// <summary>
    /// Starts the exit animation of each visible active quest: Quest.Disepear sets it to Empty with
    /// a zero timer, and Quest.UpdateGUI then carries it on to End. Quests already Empty or End are
    /// skipped so their timers are not restarted.
    /// </summary>
    public void Disepear()
    {
        foreach (int index in m_ActivatedQuest)
        {
            if (index < 0 || m_Quests[index].m_State == Quest.State.Empty || m_Quests[index].m_State == Quest.State.End)
                continue;
            Quest quest = m_Quests[index];
            quest.Disepear();
        }
    }
    
    /// <summary>
    /// Replaces each completed active quest right away through AchiveQuest, whatever its animation
    /// state, whereas UpdateGUI waits for a completed quest to reach End first.
    /// </summary>
    public void CompleteQuestImediatly()
    {
        for(int i = 0; i < m_ActivatedQuest.Count; i++)
        {
            int index = m_ActivatedQuest[i];
            if (index < 0)
                continue;            
            Quest quest = m_Quests[index];
            if (quest.IsCompleted())
                AchiveQuest(i, quest);
        }
    }

    /// <summary>
    /// Logs the completion to Google Universal Analytics, then refills slot i. The new quest is put
    /// in WaitNextGame, so it only moves to Apparing when Quest.UpdateGUI runs outside a run with
    /// no Player. The counter grows only when a replacement was found; when none is left,
    /// GetNextQuestIndex has already set it to the total.
    /// </summary>
    void AchiveQuest(int i, Quest q)
    {
        GoogleUniversalAnalytics.Instance.sendEventHit("Quest", "Completed", q.m_Title, -1);
        m_ActivatedQuest[i] = GetNextQuestIndex();
        if (m_ActivatedQuest[i] >= 0)
        {
            m_Quests[m_ActivatedQuest[i]].m_State = Quest.State.WaitNextGame;
            m_CompletedQuestCount++;
        }
        GoogleUniversalAnalytics.Instance.sendEventHit("Quest", "CompletedNumber", "number", m_CompletedQuestCount);
    }

    /// <summary>
    /// Sets each active quest's completion flag, so IsCompleted returns true at once; quests still
    /// in Normal are then moved to Valindating and paid by the next Update.
    /// </summary>
    public void CompleteAllActivatedQuest()
    {
        foreach(int index in m_ActivatedQuest)
        {
            if (index < 0)
                continue;
            Quest quest = m_Quests[index];
            quest.m_IsCompleted = true;
        }
    }
    
    /// <summary>
    /// Per-frame GUI step. Outside a run, a completed quest that has finished its animations (End)
    /// is replaced, and a completed quest still in Normal starts validating. Then every active
    /// quest advances its own animation.
    /// </summary>
    public void UpdateGUI(bool isInGame)
    {
        if (!isInGame)
        {
            for(int i = 0; i < m_ActivatedQuest.Count; i++)
            {
                int index = m_ActivatedQuest[i];
                if (index < 0)
                    continue;            
                Quest quest = m_Quests[index];
                if (quest.IsCompleted())
                {
                    if (quest.m_State == Quest.State.End)
                    {
                        AchiveQuest(i, quest);
                    }
                    else if (quest.m_State == Quest.State.Normal)
                        quest.m_State = Quest.State.Valindating;
                }
            }
        }
        for(int i = 0; i < m_ActivatedQuest.Count; i++)
        {
            int index = m_ActivatedQuest[i];
            if (index < 0)
                continue;    
            Quest quest = m_Quests[index];
            quest.UpdateGUI();
            // The flag is stored after quest.UpdateGUI, so each quest's animation uses the value
            // passed on the previous call.
            quest.m_IsInGame = isInGame;
        }
    }

    /// <summary>
    /// Game-logic step for quests in Normal: progress is updated, then completion moves the quest
    /// to Valindating and pays m_Reward; because the quest leaves Normal, it is paid once.
    /// Completion is checked before failure, so a quest meeting both counts as completed.
    /// </summary>
    public void Update()
    {
        for(int i = 0; i < m_ActivatedQuest.Count; i++)
        {
            int index = m_ActivatedQuest[i];
            if (index < 0)
                continue;
            Quest quest = m_Quests[index];
            if (quest.m_State != Quest.State.Normal)
                continue;
            quest.Update();
            if (quest.IsCompleted())
            {
                if (quest.m_State == Quest.State.Normal)
                {
                    quest.m_State = Quest.State.Valindating;
                    quest.m_Reward.GetReward();
                }
            }
            else if (quest.IsFailed() && quest.m_State == Quest.State.Normal)
			{
				quest.m_State = Quest.State.Failing;
			}
        }
    }

    /// <summary>
    /// Scans in catalogue order and returns the first quest neither completed nor already in a
    /// slot, so quests are handed out in the listed order. When none is left it sets
    /// m_CompletedQuestCount to the full count, which fills the progress bar, and returns -1.
    /// </summary>
    public int GetNextQuestIndex()
    {
        for(int j= 0; j < m_Quests.Count; j++)
        {
            if (m_Quests[j].IsCompleted())
                continue;            
            if (m_ActivatedQuest.Contains(j))
                continue;
            return j;
        }
        m_CompletedQuestCount = m_Quests.Count;

        return -1;
    }
    
    //Data Members
    public List<Quest> m_Quests;
    /// <summary>
    /// Number of slots opened by the constructor.
    /// </summary>
    public int m_MaxQuest;
    /// <summary>
    /// Drives the progress bar; raised by AchiveQuest and set to the total by GetNextQuestIndex
    /// once nothing is left.
    /// </summary>
    public int m_CompletedQuestCount;
    /// <summary>
    /// Slot list: each entry is an index into m_Quests, or -1 for an empty slot.
    /// </summary>
    public List<int> m_ActivatedQuest = new List<int>();

    /// <summary>
    /// Builds the catalogue in a fixed order, each entry taking its reward first and its target
    /// next. Distance targets read BattleField.Instance.m_StageDist up to index 10, so that table
    /// needs at least 11 entries. The first maxQuest quests fill the slots, starting in Apparing,
    /// the Quest default.
    /// </summary>
    public Quests(int maxQuest = 3)
    {
        m_MaxQuest = maxQuest;
        if (!BattleField.Instance)
        {
            Debug.LogWarning("BattleField.Instance == null");
        }
        
        m_Quests = new List<Quest>()
		{
            new TotalBoostQuest(5, 30, BaseBoost.BoostType.Speed),
            new DistanceQuest(5, (int)BattleField.Instance.m_StageDist[0]),
            new SpeedQuest(5, 300),
            new TotalEnemyKilledQuest(5, 30),
            new DistanceQuest(5, (int)BattleField.Instance.m_StageDist[1]),
            new NoGunsQuest(5, (int)BattleField.Instance.m_StageDist[1]),
            new TotalPerfectLaunchQuest(5, 4),
            new ComboBoostQuest(5, 3),
            new TotalCrystalQuest(5, 50, Crystal.CrystalType.GOLD),
            new DistanceQuest(5, (int)BattleField.Instance.m_StageDist[2]),
            new TotalUltimateQuest(5, 10),
            new DistanceQuest(7, (int)BattleField.Instance.m_StageDist[3]),
            new BoostQuest(7, 20, BaseBoost.BoostType.Speed),
            new CrystalQuest(7, 30, Crystal.CrystalType.GOLD),
            new NoGunsQuest(7, (int)BattleField.Instance.m_StageDist[2]),
            new SpeedQuest(7, 800),
            new EnemyKilledQuest(7, 30),
            new DistTimeQuest(7, (int)BattleField.Instance.m_StageDist[1], 55),
            new TotalBoostQuest(7, 5, BaseBoost.BoostType.Aid),
            new TotalRainbowBoostQuest(7,1),
            new PerfectLaunchQuest(7, 2),
            new DistanceQuest(10, (int)BattleField.Instance.m_StageDist[4]),
            new UltimateQuest(10, 4),
            new EnemyKilledQuest(10, 60),
            new ComboBoostQuest(10, 5),
            new DistTimeQuest(10, (int)BattleField.Instance.m_StageDist[2], 80),
            new TotalNuclearExplosionQuest(10, 30),
            new SpeedQuest(15, 1400),
            new DistanceQuest(15, (int)BattleField.Instance.m_StageDist[5]),
            new CrystalQuest(15, 80, Crystal.CrystalType.GOLD),
			new DistTimeQuest(15, (int)BattleField.Instance.m_StageDist[3], 80),
            new TotalEnemyKilledQuest(15, 200),
            new BoostQuest(15, 40, BaseBoost.BoostType.Speed),
            new NoGunsQuest(15, (int)BattleField.Instance.m_StageDist[4]),
            new TotalCrystalQuest(15, 300, Crystal.CrystalType.GOLD),
            new DistanceQuest(20, (int)BattleField.Instance.m_StageDist[6]),
            new NuclearExplosionQuest(20, 5),
			new ComboBoostQuest(20, 6),
			new EnemyKilledQuest(20, 100),
			new DistTimeQuest(20, (int)BattleField.Instance.m_StageDist[4], 90),
			new BoostQuest(20, 3, BaseBoost.BoostType.Aid),
            new TotalCrystalQuest(25, 500, Crystal.CrystalType.GOLD),
            new TotalBoostQuest(25, 10, BaseBoost.BoostType.Energy),
            new DistanceQuest(25, (int)BattleField.Instance.m_StageDist[7]),
            new TotalRainbowBoostQuest(25,3),
		    new SpeedQuest(25, 3000),
			new DistTimeQuest(25, (int)BattleField.Instance.m_StageDist[5], 100),
	
            new DistanceQuest(30, (int)BattleField.Instance.m_StageDist[8]),
			new EnemyKilledQuest(30, 130),
			new NoGunsQuest(30, (int)BattleField.Instance.m_StageDist[5]),

			new SpeedQuest(35, 4000),
			new TotalEnemyKilledQuest(35, 500),
			new CrystalQuest(35, 200, Crystal.CrystalType.GOLD),
            new DistanceQuest(35, (int)BattleField.Instance.m_StageDist[9]),
			new NoGunsQuest(40, (int)BattleField.Instance.m_StageDist[6]),
		    new DistanceQuest(40, (int)BattleField.Instance.m_StageDist[10]),
        };
        
		for (int i = 0; i < m_MaxQuest; ++i)
		{
			m_ActivatedQuest.Add(i);
		}
    }
}

/// <summary>
/// Base quest: holds reward, logo and texts, the animation state machine driven by UpdateGUI, and
/// two layouts, the menu card from OnGUI and the compact row from InGameGUI. Subclasses override
/// CheckIsCompleted, CheckIsFailed, Update and the description properties.
/// </summary>
public class Quest
{


#region GUI
    // Data
    protected static GUISkin m_GUISkin;
	protected static GUIStyle m_IconStyle;
	protected static GUIStyle m_ButtonStyle;
	protected static GUIStyle m_MiddleBoxStyle;
	protected static GUIStyle m_LogoStyle;
	protected static GUIStyle m_TextStyle;
	protected static GUIStyle m_BlockDescStyle;
	protected static GUIStyle m_RewardStyle;
	protected static GUIStyle m_MiniBlockDescStyle;
	protected static GUIStyle m_MiniLogoStyle;
	protected static GUIStyle m_MiniTextStyle;
	protected static GUIStyle m_DecalCrystalStyle;
    protected static Texture  m_BlueCristal;
    protected static Texture  m_RedCristal;
    protected static Texture  m_GoldCristal;

    protected static Texture m_Check;
    protected static Texture m_Wrong;



    /// <summary>
    /// Loads the shared styles and icons once; m_DecalCrystalStyle is a plain style shifted 7
    /// pixels up so the crystal icon lines up with the reward number.
    /// </summary>
    static Quest()
    {
        m_GUISkin = Resources.Load("GUI Skins/SpaceSkin") as GUISkin;
        m_IconStyle = m_GUISkin.GetStyle("Icon");
        m_ButtonStyle = m_GUISkin.GetStyle("Button");
        m_MiddleBoxStyle = m_GUISkin.GetStyle("QuestArea");
        m_TextStyle = m_GUISkin.GetStyle("QuestDecription");
        m_LogoStyle = m_GUISkin.GetStyle("QuestLogo");
        m_BlockDescStyle = m_GUISkin.GetStyle("QuestDescBlock");
        m_RewardStyle = m_GUISkin.GetStyle("QuestReward");
        m_MiniBlockDescStyle = m_GUISkin.GetStyle("QuestDescBlockMini");
        m_MiniLogoStyle = m_GUISkin.GetStyle("QuestLogoMini");
        m_MiniTextStyle = m_GUISkin.GetStyle("QuestDecriptionMini");
        m_BlueCristal = Resources.Load("Sprites/GUI/IconBlueCrystal") as Texture;
        m_RedCristal = Resources.Load("Sprites/GUI/IconRedCrystal32") as Texture;
        m_GoldCristal = Resources.Load("Sprites/GUI/IconGoldCrystal32") as Texture;
        m_Check = Resources.Load("Sprites/GUI/Check") as Texture;
        m_Wrong = Resources.Load("Sprites/GUI/Wrong") as Texture;
        m_DecalCrystalStyle = new GUIStyle(GUIStyle.none);
        m_DecalCrystalStyle.contentOffset = new Vector2(0, -7);

    }
    // data
    public Price m_Reward;
    public Texture  m_Logo;
	public string m_Title;
	public string m_Description;
	protected string m_DescriptionComplement;
	protected string m_InGameDescription;

    /// <summary>
    /// Scale of the logo's maximum size on the menu card, eased from 0 to 1 while validating or
    /// appearing outside a run.
    /// </summary>
    protected Vector2 m_SizeLogoRatio = Vector2.one;

    
    // Functions
    public Quest(int reward, string logoName, string title, string desc)
    {
        m_Reward = new Price(reward);
        m_Logo = Resources.Load("Sprites/Quests/" + logoName) as Texture;
        m_Title = title;
        m_Description = desc;
    }

	/// <summary>
	/// Subclasses refresh m_DescriptionComplement in their override and then return this base
	/// getter.
	/// </summary>
	public virtual string DescriptionComplement 
	{
		get {return m_DescriptionComplement;}
	}

	public virtual string InGameDescription 
	{
		get {return m_InGameDescription;}
	}
	
    /// <summary>
    /// Once m_IsCompleted is true it stays true and short-circuits later checks. Otherwise the
    /// subclass test runs only while the battlefield is not in WAIT, a Player exists and the quest
    /// is Normal, and its result is cached.
    /// </summary>
    public bool IsCompleted()
    {
		if (m_IsCompleted)
			return true;

		if (BattleField.Instance.CurrentState == BattleField.State.WAIT || !Player.Instance || m_State != State.Normal)
			return false;

		m_IsCompleted = CheckIsCompleted();

		return m_IsCompleted;
    }

	/// <summary>
	/// Unlike completion, failure is not cached; it is re-evaluated on each call, while a Player
	/// exists and the quest is Normal.
	/// </summary>
	public bool IsFailed()
	{
		if (!Player.Instance || m_State != State.Normal)
			return false;

		return CheckIsFailed();
	}
	
	public virtual void Update()
	{
	}

	/// <summary>
	/// Starts the exit: Empty with a zero timer, which UpdateGUI turns into End after one second.
	/// </summary>
	public void Disepear()
	{
		m_Time = 0;
		m_State = State.Empty;
	}
	
	/// <summary>
	/// Advances the timed state machine by Time.deltaTime; each timed state lasts one second, then
	/// moves on and resets m_Time. In a run: Apparing to Normal, Valindating to WaitValid with a
	/// sound then Empty, Failing to WaitFail then Empty, and Empty to End. Outside a run failure
	/// states do not advance, and the logo scale animates instead of the row slide.
	/// </summary>
	public void UpdateGUI()
	{
		if (m_IsInGame) {
			if (m_State == State.Valindating || m_State == State.Apparing || m_State == State.WaitValid || m_State == State.Empty || m_State == State.Failing || m_State == State.WaitFail) {
				m_Time += Time.deltaTime;
				// Mathf.Lerp clamps its factor, so m_ratioMini goes from 1 to 0 while appearing
				// and from 0 to 1 while emptying, reaching the end value after one second.
				if (m_State == State.Apparing)
					m_ratioMini = Mathf.Lerp (1, 0, m_Time);
				else if (m_State == State.Empty)
					m_ratioMini = Mathf.Lerp (0, 1, m_Time);
				if (m_Time >= 1.0f) {
                    if (m_State == State.Valindating) {
                        m_State = State.WaitValid;
                        SoundManager.PlaySound("Sounds/completetask", 0.5f);
                    } else if (m_State == State.Failing) {
						m_State = State.WaitFail;
					} else if (m_State == State.WaitValid || m_State == State.WaitFail) {
						m_State = State.Empty;
					} else if (m_State == State.Empty) {
						m_State = State.End;
					} else {
						m_State = State.Normal;
					}
					m_Time = 0;
				}
			}
		} else if (m_State == State.Valindating || m_State == State.Apparing || m_State == State.WaitValid || m_State == State.Empty) {
			m_Time += Time.deltaTime;
            if (m_State == State.Valindating || m_State == State.Apparing)
                m_SizeLogoRatio = Vector2.one * Mathf.SmoothStep(0, 1, m_Time);
			if (m_Time >= 1.0f) {
                if (m_State == State.Valindating) {
                    SoundManager.PlaySound("Sounds/completetask", 0.5f);
                    m_State = State.WaitValid;
				} else if (m_State == State.WaitValid) {
					m_State = State.Empty;
				} else if (m_State == State.Empty) {
					m_State = State.End;
				} else {
					m_State = State.Normal;
				}
				m_Time = 0;
			}
		} else if (!Player.Instance && m_State == State.WaitNextGame) {
			m_State = State.Apparing;
		}
	}

    protected virtual bool CheckIsCompleted()
    {
        return false;
    }
	
	protected virtual bool CheckIsFailed()
	{
		return false;
	}
	
    /// <summary>
    /// Lifecycle: a quest waits, appears, runs in Normal, then either fails or validates, and
    /// finally empties out to End.
    /// </summary>
    public enum State { WaitNextGame, Apparing, Normal, Failing, WaitFail, Valindating, WaitValid, Empty, End}

    public State m_State = State.Apparing;
    public Vector2 SizeLogoRatio
    {
        get { return m_SizeLogoRatio;}
        set { m_SizeLogoRatio = value; }
    }

    public bool m_IsInGame = false;
    public bool m_IsCompleted = false;
    /// <summary>
    /// Reward box rectangle, taken from the logo column's rect on an earlier GUI pass and moved 50
    /// pixels down.
    /// </summary>
    Rect temp;
    Rect temp2;

    float m_Time = 0;
    float m_ratioMini = 0;

    /// <summary>
    /// Draws the menu card: a logo column, then the description block; the loop body runs once.
    /// </summary>
    public void OnGUI()
    {
        ContentGUI();
        for (int i = 0; i < 1; i++)
        {
            GUILayout.BeginHorizontal(m_MiddleBoxStyle);
            //------- Logo ------
            GUILayout.BeginVertical(m_LogoStyle);

            // In hidden states the column keeps the logo's width as blank space, so the card keeps
            // its size while the quest is absent.
            if (m_State == State.Empty || m_State == State.End || m_State == State.WaitNextGame)
            {
                GUILayout.Space(m_Logo.width);
            }
            else
            {
                GUILayout.FlexibleSpace();
                GUILayout.Space(3);
                GUILayout.BeginHorizontal();
                    GUILayout.FlexibleSpace();
                    GUILayout.Space(6);
                    // Check mark while validating, cross while failing, otherwise the quest logo;
                    // its maximum size follows m_SizeLogoRatio.
                    Texture tmp = m_State == State.Valindating || m_State == State.WaitValid ? m_Check : m_Logo;
                    if (m_State == State.Failing || m_State == State.WaitFail)
                        tmp = m_Wrong;
                    GUILayout.Label(tmp, GUILayout.MaxWidth(m_Logo.width * m_SizeLogoRatio.x), GUILayout.MaxHeight(m_Logo.height * m_SizeLogoRatio.y));
                    GUILayout.FlexibleSpace();
                GUILayout.EndHorizontal();
                GUILayout.FlexibleSpace();

                // The reward line is hidden while validating or appearing.
                if (m_State != State.Valindating && m_State != State.Apparing && m_State != State.WaitNextGame)
                {
                    // temp is set further down from GetLastRect, so this area uses the position
                    // recorded on an earlier GUI pass; on the very first pass it is an empty rect.
                    GUILayout.BeginArea(temp);
                    GUILayout.BeginHorizontal(m_RewardStyle);
                        GUILayout.FlexibleSpace();
                     GUILayout.Label(m_GoldCristal, m_DecalCrystalStyle);
                        GUILayout.Label(m_Reward.Gold.ToString(), m_TextStyle);
                        GUILayout.FlexibleSpace();
                    GUILayout.EndHorizontal();
                    GUILayout.EndArea();
                }
             
            }
            GUILayout.EndVertical();
            // A rect with x of zero, such as the placeholder GetLastRect returns during the layout
            // event, is ignored so the stored position is kept.
            Rect last = GUILayoutUtility.GetLastRect();
            if (last.x != 0)
            {
                temp = last;
                temp.y += 50;
            }
                
            //-------------------------


            GUILayout.BeginHorizontal(m_BlockDescStyle);
                // Description plus progress text, shown only while the quest is visible: not
                // during Empty, End, Apparing or WaitNextGame.
                if (m_State != State.Empty && m_State != State.End && m_State != State.Apparing && m_State != State.WaitNextGame)
                { 
                    GUILayout.Label(m_Description + "!\n" + DescriptionComplement , m_TextStyle);
                }
            GUILayout.EndHorizontal();

            //------------------
            GUILayout.EndHorizontal();
        }
    }
    
	/// <summary>
	/// Hook drawn before the menu card; empty in the base class.
	/// </summary>
	protected virtual void ContentGUI()
	{
	}

    public void InGameGUI()
    {
        ContentInGameGUI();
    }
	
	/// <summary>
	/// Compact row: a left spacer of SmoothStep(0, 150, m_ratioMini) pixels slides the row in and
	/// out, followed by the state icon and InGameDescription.
	/// </summary>
	protected virtual void ContentInGameGUI()
	{
		GUILayout.BeginHorizontal(m_MiddleBoxStyle);
		GUILayout.Space(Mathf.SmoothStep(0, 150, m_ratioMini));
			GUILayout.BeginVertical(m_MiniLogoStyle);
		GUILayout.Space(-3);
		if (m_State == State.Valindating || m_State == State.WaitValid)
			GUILayout.Label(m_Check);
		else if (m_State == State.Failing || m_State == State.WaitFail)
			GUILayout.Label(m_Wrong);
		else
			GUILayout.Label(m_Logo);
		
		GUILayout.EndVertical();
		
		GUILayout.BeginHorizontal(m_MiniBlockDescStyle);
		
			GUILayout.Label(InGameDescription, m_MiniTextStyle);
        GUILayout.EndHorizontal();
        GUILayout.EndHorizontal();
    }

	
    /// <summary>
    /// Returns the quest to Normal for a new run, with no animation in progress and full logo size;
    /// m_IsCompleted is left as it is.
    /// </summary>
    public void ResetState()
    {
		m_IsInGame = false;
        m_State = State.Normal;
		m_Time = 0;
		m_SizeLogoRatio = Vector2.one;
    }

#endregion

}

#region SpeedQuest
/// <summary>
/// Completes when the player's current speed reaches m_SpeedToReach; the title is "Speed: " plus
/// the target, and "@" in the localized description becomes the target.
/// </summary>
public class SpeedQuest : Quest
{
    // Data
	public int m_SpeedToReach;
	/// <summary>
	/// Best speed seen while the quest was Normal, capped at the target so progress never reads
	/// above it.
	/// </summary>
	public int m_BestSpeed;
    // Functions
    public SpeedQuest(int reward, int speedToReach) :
        base(reward, "Speed", "Speed: " + speedToReach, LanguageManager.Instance.GetTextValue("QuestSpeed").Replace("@", speedToReach.ToString()))
    {
        m_SpeedToReach = speedToReach;
    }

	public override string DescriptionComplement 
	{
		get {
			// Example: best 250 with target 300 gives "(250/300)".
			m_DescriptionComplement = "(" + m_BestSpeed + "/" + m_SpeedToReach + ")";
			return base.DescriptionComplement;
		}
	}

	public override string InGameDescription 
	{
		get {
			// Shows the current speed, not the best, capped at the target; speed 412 with target
			// 300 reads "300/300".
			m_InGameDescription = ((int)Mathf.Min(Player.Instance.Speed, m_SpeedToReach)) + "/" + m_SpeedToReach;
			return base.InGameDescription;
		}
	}

	public override void Update()
	{
		base.Update();
		m_BestSpeed = Mathf.Max(m_BestSpeed, (int)Player.Instance.Speed);
		m_BestSpeed = Mathf.Min(m_BestSpeed, m_SpeedToReach);
	}

    protected override bool CheckIsCompleted()
    {
        return Player.Instance.Speed >= m_SpeedToReach;
    }
}

/// <summary>
/// Save record for a SpeedQuest: base Saver.QuestData handles the common fields and this adds the
/// best speed.
/// </summary>
[System.Serializable]
public class SpeedQuestData : Saver.QuestData
{
	public int m_BestSpeed;

	public SpeedQuestData(SpeedQuest q) : base (q)
	{
		m_BestSpeed = q.m_BestSpeed;
	}

	/// <summary>
	/// Expects q to be a SpeedQuest; base data is restored first, then the best speed.
	/// </summary>
	public override void LoadQuest(Quest q)
	{
		base.LoadQuest(q);

		SpeedQuest sq = q as SpeedQuest;
		sq.m_BestSpeed = m_BestSpeed;
	}
}
#endregion

#region TotalBoostQuest
/// <summary>
/// Counts boosts of one type collected across runs until m_BoostToGain is reached, by summing
/// increases of the player's counter for that type.
/// </summary>
public class TotalBoostQuest : Quest
{
    // Data
	public int m_BoostToGain;
	public int m_TotalBoostGained;
	/// <summary>
	/// Counter value seen on the previous Update, used to turn the player's counter into per-frame
	/// gains.
	/// </summary>
	public int m_LastBoostGained;
	public BaseBoost.BoostType m_TypeBoost;

    // Functions
    public TotalBoostQuest(int reward, int boostToGain, BaseBoost.BoostType type) :
        base(reward, GetBoostName(type, false), GetBoostName(type) + ": " + boostToGain, LanguageManager.Instance.GetTextValue("QuestTotalBoost").Replace("@", boostToGain.ToString()).Replace("#", GetLocalizedBoostName(type)))
    {
        m_BoostToGain = boostToGain;
		m_TypeBoost = type;
    }

	public override string DescriptionComplement 
	{
		get
		{
			m_DescriptionComplement = "(" + m_TotalBoostGained + "/" + m_BoostToGain + ")";
			return base.DescriptionComplement;
		}
	}

	public override string InGameDescription 
	{
		get {
			m_InGameDescription = m_TotalBoostGained + "/" + m_BoostToGain;
			return base.InGameDescription;
		}
	}

	public override void Update()
	{
		base.Update();
		// Only rises are added: if the counter goes from 3 to 5 the total grows by 2; if it drops
		// from 5 to 1 nothing is added and 1 becomes the new baseline. The total is then capped at
		// the target.
		m_TotalBoostGained += Mathf.Max(0, GetBoost() - m_LastBoostGained);
		m_LastBoostGained = GetBoost();
		m_TotalBoostGained = Mathf.Min(m_TotalBoostGained, m_BoostToGain);
	}

	/// <summary>
	/// Reads the Player counter matching m_TypeBoost; other types give 0 and add no progress.
	/// </summary>
	int GetBoost()
	{
		switch(m_TypeBoost)
		{
		case BaseBoost.BoostType.Speed: 
			return Player.Instance.m_SpeedBoost;
		case BaseBoost.BoostType.Energy:
			return Player.Instance.m_EnergyBoost;
		case BaseBoost.BoostType.Aid:
			return Player.Instance.m_Aid;
		default:
			return 0;
		}
	}

	/// <summary>
	/// Localized name for the "#" slot of the description; other types give "None".
	/// </summary>
	static string GetLocalizedBoostName(BaseBoost.BoostType type)
	{
		switch(type)
		{
		case BaseBoost.BoostType.Speed: 
			return LanguageManager.Instance.GetTextValue("SpeedBoost");
		case BaseBoost.BoostType.Energy:
			return LanguageManager.Instance.GetTextValue("EnergyBoost");
		case BaseBoost.BoostType.Aid:
			return LanguageManager.Instance.GetTextValue("AidBoost");
		default:
			return "None";
		}
	}

	static string GetBoostName(BaseBoost.BoostType type, bool space = true)
	{
		string spacing = string.Empty;

		if (space)
			spacing = " ";
		switch(type)
		{
		case BaseBoost.BoostType.Speed: 
			return "Speed" + spacing + "Boost";
		case BaseBoost.BoostType.Energy:
			return "Energy" + spacing + "Boost";
		case BaseBoost.BoostType.Aid:
			return "Aid" + spacing + "Boost";
		default:
			return "None";
		}
	}

    protected override bool CheckIsCompleted()
    {
		return m_TotalBoostGained >= m_BoostToGain;
    }
}

/// <summary>
/// Save record for a TotalBoostQuest; only the running total is stored, not m_LastBoostGained.
/// </summary>
[System.Serializable]
public class TotalBoostQuestData : Saver.QuestData
{
	public int m_TotalBoostGained;

	public TotalBoostQuestData(TotalBoostQuest q) : base (q)
	{
		m_TotalBoostGained = q.m_TotalBoostGained;
	}

	/// <summary>
	/// Expects q to be a TotalBoostQuest; restores the base data and then the total.
	/// </summary>
	public override void LoadQuest(Quest q)
	{
		base.LoadQuest(q);

		TotalBoostQuest tbq = q as TotalBoostQuest;
		tbq.m_TotalBoostGained = m_TotalBoostGained;
	}
}
#endregion
