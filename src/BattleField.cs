/*
 * Runs a level as a state machine stepped in FixedUpdate. Distance grows with player speed while
 * waves spawn, and once the stage distance is reached the remaining enemies flee and a boss
 * appears. When the boss is gone the stage advances and a level banner plays. Init parks the
 * machine in WAIT until a "Launched" trigger event arrives. After the last campaign stage it
 * switches to survival mode: an end animation swaps in a fresh Player carrying the old stats, and
 * stages repeat with longer distances and stronger bosses. State is shared through the static
 * Instance, m_CurrentStage, the cached m_NextDist and the active wave list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class BattleField : BaseScript
{
    /// <summary>
    /// Normal cycle is NORMAL, WAIT_END_WAVE, WAIT_WARNING, POP_BOSS, WAIT_BOSS_DIE,
    /// WAIT_DISPLAY_LEVEL, then NORMAL again; END_ANIM follows the last campaign boss. NONE and
    /// WAIT do not advance m_TimeSinceLaunch.
    /// </summary>
    public enum State
    {
        NONE,

        WAIT,

        NORMAL,
        WAIT_END_WAVE,

        WAIT_WARNING,
        POP_BOSS,

        WAIT_BOSS_DIE,

        WAIT_DISPLAY_LEVEL,
        END_ANIM
    }

    /// <summary>
    /// Set in Awake only while null, so a second BattleField does not replace the first.
    /// </summary>
    public static BattleField Instance;
    public float m_CurrentDist;
    public float m_TimeLastEnemy;
    public float m_TimeLastSpecialShip;
    public float m_TimeLastSpecialBoss;
    State m_State;
    public State CurrentState { get { return m_State; } set { m_State = value; } }

    /// <summary>
    /// Cumulative end distances indexed by m_CurrentStage: stage 0 ends at 1000, stage 1 at 2000.
    /// Eleven entries, so reaching stage 11 triggers survival mode; DistLevelSurvival also builds
    /// on these values.
    /// </summary>
    public float[] m_StageDist = new float[] { 1000, 2000, 4000, 7000, 13000, 25000, 50000, 100000, 200000, 400000, 800000 };
    public int m_CurrentStage = 1;

    public GameObject m_WhiteScreen;

    private float[] m_TimeNewEnemy = new float[] { 1, 1, 1, 1.5f, 1, 1.5f, 1, 1.5f, 1.5f, 1.5f, 1.5f };
    /// <summary>
    /// Cap on simultaneously active waves for each stage, read by GenerateWave with m_CurrentStage.
    /// </summary>
    private int[] m_NbWave = new int[] { 2, 2, 3, 3, 3, 3, 3, 3, 2, 3, 3 };
    /// <summary>
    /// Indexed by m_CurrentStage - 1 because stage 0 has no boss, so stages 1 to 10 map to entries
    /// 0 to 9.
    /// </summary>
    private string[] m_BossByStage = new string[] { "Boss_00", "Boss_01", "Boss_02", "Boss_06", "Boss_03", "Boss_04", "Boss_05", "Boss_08", "Boss_09", "Boss_07" };
    private GameObject m_CurrentBoss;
    private GameObject m_CurrentSpecialBoss;
    public GameObject m_Warning;

    bool m_IsDisplayLevel;
    GUISkin m_GUISkin;
    GUIStyle m_Style;

    public float m_TimeSinceLaunch;

    public MusicScript m_Music;

    List<Wave> m_CurrentWaves = new List<Wave>();

    /// <summary>
    /// Cached result of NextDist; -1 means recompute, and it is reset to -1 whenever the stage
    /// advances.
    /// </summary>
    float m_NextDist = -1;

    public bool m_IsSurvivalMode;
    public int m_SurvivalLvl;

    int m_LastEnnemy = -1;

    public bool m_IsUltimateActive = true;
    public bool m_IsBomberActive = true;
    public bool m_IsDroperActive = true;
    public bool m_IsAidShipActive = true;
    public bool m_IsEnergyserActive = true;
    public bool m_IsSpeederActive = true;
    public bool m_IsNyanCatActive = true;

    string m_LevelText;
    string m_SurvivalText;

    /// <summary>
    /// Clears pools and the static ship registry, which outlive scene loads as statics, then
    /// re-registers the existing player's ship so FleeBattleField can skip it.
    /// </summary>
    private void Awake()
    {
        Pool.Reset();

        BreakableSprite.ResetBreakableObjectsSaved();
        Spaceship.s_Spaceships.Clear();
        if (Player.Instance)
        {
            Spaceship.s_Spaceships.Add(Player.Instance.Spaceship);
        }

        if(Instance == null)
        {
            Instance = this;
        }
    }

    List<Wave>[] m_WaveByStage;

    protected override void Init()
    {
        base.Init();

        // One wave list per stage, in the same order and count as m_StageDist.
        m_WaveByStage = new List<Wave>[] { CodedWave.WavesLevel_00(), CodedWave.WavesLevel_01(), CodedWave.WavesLevel_02(), CodedWave.WavesLevel_03(), CodedWave.WavesLevel_04(),
		CodedWave.WavesLevel_05(), CodedWave.WavesLevel_06(), CodedWave.WavesLevel_07(), CodedWave.WavesLevel_08(), CodedWave.WavesLevel_09(), CodedWave.WavesLevel_10()};

        InitGUI();

        // Starts at stage 0 in WAIT, so FixedUpdate neither moves nor spawns until OnEvent
        // receives "Launched".
        m_CurrentStage = 0;
        m_CurrentDist = 0;
        m_TimeLastEnemy = Time.realtimeSinceStartup;
        CurrentState = State.WAIT;

        m_SurvivalLvl = 0;

		InputManager.Instance.AddListener (this, InputManager.Priority.GAME);

        // Guns stay off until launch; OnEvent turns them back on.
        ActivateGun(false);

        m_GUISkin = Resources.Load<GUISkin>("GUI Skins/SpaceSkin");
        m_Style = m_GUISkin.GetStyle("LevelTitle");

        m_IsUltimateActive = Saver.RecordsData.Instance.m_IsUltimateActive;
        m_IsBomberActive = Saver.RecordsData.Instance.m_IsBomberActive;
        m_IsAidShipActive = Saver.RecordsData.Instance.m_IsAidShipActive;
        m_IsEnergyserActive = Saver.RecordsData.Instance.m_IsEnergyserActive;
        m_IsDroperActive = Saver.RecordsData.Instance.m_IsDroperActive;
        m_IsSpeederActive = Saver.RecordsData.Instance.m_IsSpeederActive;

        m_LevelText = LanguageManager.Instance.GetTextValue("Level");
        m_SurvivalText = LanguageManager.Instance.GetTextValue("Survival");
    }

    /// <summary>
    /// Disabling affects every Gun; enabling skips guns without a parent, which keep whatever state
    /// they had.
    /// </summary>
    public static void ActivateGun(bool isActive)
    {
        Gun[] allGuns = FindObjectsOfType<Gun>();
        foreach (Gun g in allGuns)
        {
            if (isActive && g.transform.parent == null)
                continue;

            g.enabled = isActive;
        }
    }

    protected override void Destroy()
    {
        base.Destroy();

		InputManager.Instance.RemoveListener (this);
    }
    /// <summary>
    /// Counts the NyanCat toggle too, unlike NbSpecialShip, so this can be true while NbSpecialShip
    /// returns 0.
    /// </summary>
    public bool IsSpacialShipActivated()
    {
        return m_IsNyanCatActive || m_IsBomberActive || m_IsDroperActive || m_IsSpeederActive || m_IsAidShipActive || m_IsEnergyserActive;
    }

    /// <summary>
    /// Counts the five toggles that GenerateSpecialShip divides its random range by; NyanCat is not
    /// included.
    /// </summary>
    public int NbSpecialShip()
    {
        int nb = 0;
        if (m_IsSpeederActive)
            nb++;

        if (m_IsDroperActive)
            nb++;

        if (m_IsAidShipActive)
            nb++;

        if (m_IsBomberActive)
            nb++;

        if (m_IsEnergyserActive)
            nb++;

        return nb;
    }

    /// <summary>
    /// Stage end distance, computed once per stage. Example in survival at stage 1: 800000 + 2000 *
    /// 50 = 900000.
    /// </summary>
    public float NextDist()
    {
        if (m_NextDist < 0)
        {
            float next = 0;

            if (m_IsSurvivalMode)
            {
                next = DistLevelSurvival(m_CurrentStage);
            }
            else
            {
                next = m_StageDist[m_CurrentStage];
            }

            m_NextDist = next;
        }

        return m_NextDist;
    }

    /// <summary>
    /// Length of the current stage alone. Campaign stage 2: 4000 - 2000 = 2000. Survival stage 1:
    /// 900000 - 850000 = 50000.
    /// </summary>
    public float DistCurrentLevel()
    {
        if (m_IsSurvivalMode)
        {
            if (m_CurrentStage > 0)
                return DistLevelSurvival(m_CurrentStage) - DistLevelSurvival(m_CurrentStage - 1);
            else
                return DistLevelSurvival(0);
        }
        else
        {
            if (m_CurrentStage > 0)
                return m_StageDist[m_CurrentStage] - m_StageDist[m_CurrentStage - 1];
            else
                return m_StageDist[0];
        }
    }

    /// <summary>
    /// Places survival stages after the final campaign distance; idx 0 gives 800000 + 1000 * 50 =
    /// 850000.
    /// </summary>
    public float DistLevelSurvival(int idx)
    {
        return m_StageDist[10] + m_StageDist[idx] * 50;
    }

    /// <summary>
    /// Flash: the tween plays forward and, after 0.11 s, back. With exit true it stays forward,
    /// leaving the screen covered.
    /// </summary>
    IEnumerator WhiteScreen(bool exit = false)
    {
        m_WhiteScreen.SetActive(true);
        TweenColor tc = m_WhiteScreen.GetComponent<TweenColor>();
        tc.Reset();
        tc.Play(true);

        if (exit)
        {
            yield break;
        }

        yield return new WaitForSeconds(0.11f);
        tc.Play(false);
    }

    /// <summary>
    /// Ten-second speed-up that ends the campaign: the speed multiplier rises by 10 per second
    /// while six flash, sound and boost steps fire. It then swaps the Player, unlocks the skin,
    /// re-enables guns and hands back to the state machine at survival stage 1.
    /// </summary>
    IEnumerator InitEndAnim()
    {
        Player.Instance.Spaceship.m_IsShaking = true;

        yield return new WaitForSeconds(0.5f);

        int numSpeed = 0;

        float time = 0;
        while(time < 10)
        {
            Player.Instance.MultiplierSpeed += Time.deltaTime * 10;

            time += Time.deltaTime;

            // numSpeed makes each threshold (1, 3, 5, 6.5, 8, 9 s) fire once and in order. Only
            // one branch runs per frame, so if a long frame skips past several thresholds, the
            // later steps fire on following frames.
            if(time > 1 && numSpeed == 0)
            {
                StopCoroutine("WhiteScreen");
                SoundManager.PlaySound("Sounds/Speed/speed_01");

                StartCoroutine(WhiteScreen());

                numSpeed = 1;

                Player.Instance.Spaceship.AddBoost();
            }
            else if (time > 9 && numSpeed == 5)
            {
                StopCoroutine("WhiteScreen");
                SoundManager.PlaySound("Sounds/Speed/speed_06");

                StartCoroutine(WhiteScreen());

                numSpeed = 6;

                Player.Instance.Spaceship.AddBoost();
            }
            else if (time > 8 && numSpeed == 4)
            {
                StopCoroutine("WhiteScreen");
                SoundManager.PlaySound("Sounds/Speed/speed_05");

                StartCoroutine(WhiteScreen());

                numSpeed = 5;

                Player.Instance.Spaceship.AddBoost();
            }
            else if(time > 6.5f && numSpeed == 3)
            {
                StopCoroutine("WhiteScreen");
                SoundManager.PlaySound("Sounds/Speed/speed_04");

                StartCoroutine(WhiteScreen());

                numSpeed = 4;

                Player.Instance.Spaceship.AddBoost();
            }
            else if (time > 5 && numSpeed == 2)
            {
                StopCoroutine("WhiteScreen");
                SoundManager.PlaySound("Sounds/Speed/speed_03");

                StartCoroutine(WhiteScreen());

                numSpeed = 3;

                Player.Instance.Spaceship.AddBoost();
            }
            else if (time > 3 && numSpeed == 1)
            {
                StopCoroutine("WhiteScreen");
                SoundManager.PlaySound("Sounds/Speed/speed_02");

                StartCoroutine(WhiteScreen());

                numSpeed = 2;

                Player.Instance.Spaceship.AddBoost();
            }

            yield return new WaitForEndOfFrame();
        }

        StopCoroutine("WhiteScreen");
        StartCoroutine(WhiteScreen(true));
        SoundManager.PlaySound("Sounds/Speed/speed_06");

        yield return new WaitForSeconds(2.0f);

        // Shown while the white screen is still up; the reverse tween then fades the flash out.
        m_WhiteScreen.transform.GetChild(0).gameObject.SetActive(true);
        TweenColor tc = m_WhiteScreen.GetComponent<TweenColor>();
        tc.Play(false);

        Saver.CashShopData.Instance.m_IsSkinAvailable = true;
        Saver.SaveCashShop();

        // Kept so its stats can be copied after Player.Instance is read again for the newly
        // instantiated prefab, and destroyed only after the copy.
        Player oldPlayer = Player.Instance;

        GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/Player/Player"));
        Player newP = Player.Instance;

        newP.m_MultiplierSpeed = oldPlayer.m_MultiplierSpeed;
        newP.m_GoldCrystal = oldPlayer.m_GoldCrystal;
        newP.m_Score = oldPlayer.m_Score;
        newP.m_TotalEnemyKilledByNuclearExplosion = oldPlayer.m_TotalEnemyKilledByNuclearExplosion;
        newP.m_Ultimate = oldPlayer.m_Ultimate;
        newP.m_Aid = oldPlayer.m_Aid;
        newP.m_BestEnemyKilledByNuclearExplosion = oldPlayer.m_BestEnemyKilledByNuclearExplosion;
        newP.m_EnemyKilled = oldPlayer.m_EnemyKilled;
        newP.m_EnergyBoost = oldPlayer.m_EnergyBoost;
        newP.m_TotalRainbowBoost = oldPlayer.m_TotalRainbowBoost;
        newP.m_BestComboBoost = oldPlayer.m_BestComboBoost;

        m_WhiteScreen.SetActive(false);
        Destroy(oldPlayer.gameObject);

        ActivateGun(true);

        // FixedUpdate picks this up on its next tick, shows the banner and resumes NORMAL while
        // this coroutine still waits.
        CurrentState = State.WAIT_DISPLAY_LEVEL;

        yield return new WaitForSeconds(1.0f);
        NewItemGUI.Instance.TutoEndGame();

        // Runs one second after normal play resumed, so distance gathered meanwhile is replaced.
        // Stage 1 survival then needs 900000 - 850000 = 50000 more.
        m_CurrentDist = DistLevelSurvival(0);

        yield break;
    }


    void FixedUpdate()
    {
        if (CurrentState != State.NONE && CurrentState != State.WAIT)
            m_TimeSinceLaunch += Time.fixedDeltaTime;

        // During the end animation only distance advances; wave cleanup, spawning and bosses
        // pause.
        if (CurrentState == State.END_ANIM)
        {
            m_CurrentDist += Player.Instance.Speed * Time.fixedDeltaTime;
            return ;
        }

        // Drops retired waves once they report ended; i-- keeps the index valid after RemoveAt.
        for (int i = 0; i < m_WaveWaitingEnd.Count; ++i)
        {
            if (m_WaveWaitingEnd[i].IsEnded())
            {
                m_WaveWaitingEnd.RemoveAt(i--);
            }
        }

        // On reaching the stage end, distance is clamped and the state moves on. The rest of this
        // block still runs in the same tick, so one more wave update and spawn roll can happen.
        if (CurrentState == State.NORMAL)
        {
            m_CurrentDist += Player.Instance.Speed * Time.fixedDeltaTime;

            if (m_IsSurvivalMode)
            {
                float mydist = NextDist();

                if (m_CurrentDist >= mydist)
                {
                    m_CurrentDist = mydist;
                    CurrentState = State.WAIT_END_WAVE;
                    m_LastEnnemy = -1;
                }
            }
            else
            {
                if (m_CurrentDist >= m_StageDist[m_CurrentStage])
                {
                    m_CurrentDist = m_StageDist[m_CurrentStage];
                    CurrentState = State.WAIT_END_WAVE;
                    m_LastEnnemy = -1;
                }
            }

            // While a special boss such as the speed ship exists, waves and random spawns are
            // suspended.
            if (m_CurrentSpecialBoss != null)
                return ;

            GenerateWave();
            // A roll every 3.14 s with chance 0.05 per counted type, at least 0.05; three types
            // enabled give 15%. The timer resets whether or not the roll succeeds.
            if (IsSpacialShipActivated() && Time.realtimeSinceStartup - m_TimeLastSpecialShip > 3.14f)
            {
                if (UnityEngine.Random.value < 0.05f * Mathf.Max(1, NbSpecialShip()))
                {
                    GenerateSpecialShip();
                }

                m_TimeLastSpecialShip = Time.realtimeSinceStartup;
            }

            // Every 4 s, a 2% chance of spawning this ship at an integer x from -5 to 4 (the
            // integer Range excludes its maximum) and y 20.
            if (Time.realtimeSinceStartup - m_TimeLastSpecialBoss > 4.0f)
            {
                if (UnityEngine.Random.value < 0.02f)
                {
                    GameObject boss = Instantiate(Resources.Load<GameObject>("Prefabs/Spaceships/GolderCaller")) as GameObject;
                    boss.transform.position = new Vector3(UnityEngine.Random.Range(-5, 5), 20, 0);
                }

                m_TimeLastSpecialBoss = Time.realtimeSinceStartup;
            }
        }
        else if (CurrentState == State.WAIT_END_WAVE)
        {
            // Waits for any speed ship to die before clearing the field and raising the warning.
            if(!SpeedShip.m_IsAlive)
            {
                FleeBattleField();
                CurrentState = State.WAIT_WARNING;
            }
        }
        else if (CurrentState == State.WAIT_WARNING)
        {
            // Stage 0 has no boss, so no warning is shown and the boss slot is left null below.
            if (m_CurrentStage != 0)
                StartCoroutine(Warning());

            CurrentState = State.POP_BOSS;
        }
        else if (CurrentState == State.POP_BOSS)
        {
            if (m_CurrentStage != 0)
            {
                m_CurrentBoss = (GameObject)GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/Spaceships/Bosses/" + m_BossByStage[m_CurrentStage - 1]));

                // Survival bosses other than Boss_08 get life times 20^level (level 1: x20, level
                // 2: x400) and four times the drops, plus an extra gun. Every gun on the boss then
                // deals four times the damage.
                if (m_IsSurvivalMode && !m_CurrentBoss.GetComponent<Boss_08>())
                {
                    Spaceship sp = m_CurrentBoss.GetComponent<Spaceship>();

                    sp.m_MaxLife *= Mathf.Pow(20, Instance.m_SurvivalLvl);
                    sp.Life = sp.m_MaxLife;
                    sp.m_DropQuantity *= 4;

                    GameObject g = (GameObject)Instantiate(Resources.Load<GameObject>("Prefabs/Guns/SimpleGun"));
                    SimpleGun s = g.GetComponent<SimpleGun>();
                    s.m_PrefabBullet = "BigBullet";

                    // Upgrade tree 0 is forced only from level 2, capped at 4: level 2 gives 2 and
                    // level 6 gives 4.
                    if(Instance.m_SurvivalLvl > 1)
                    {
                        s.m_UpgradeTrees[0].ForceUpgradeLevel(Mathf.Min(Instance.m_SurvivalLvl, 4));
                    }

                    s.m_UpgradeTrees[1].ForceUpgradeLevel(2);

                    s.enabled = true;
                    g.transform.parent = sp.transform;
                    g.transform.localPosition = Vector3.zero;
                    

                    Gun[] guns = sp.GetComponentsInChildren<Gun>();
                    foreach(Gun gun in guns)
                    {
                        gun.m_MulDamage = 4;
                    }
                }

                m_Music.PlayBoss();
            }
            else
            {
                m_CurrentBoss = null;
            }

            CurrentState = State.WAIT_BOSS_DIE;
        }
        else if (CurrentState == State.WAIT_BOSS_DIE)
        {
            // A destroyed boss compares equal to null, as does the empty slot left by stage 0, so
            // the stage advances here.
            if (m_CurrentBoss == null)
            {
                CurrentState = State.WAIT_DISPLAY_LEVEL;
                m_CurrentStage++;
                m_NextDist = -1;

                // Past stage 10: survival level rises, stage restarts at 1, and END_ANIM overrides
                // the WAIT_DISPLAY_LEVEL set above.
                if (m_CurrentStage >= m_StageDist.Length)
                {
                    m_IsSurvivalMode = true;
                    m_SurvivalLvl++;

                    m_CurrentStage = 1;

                    

					StartCoroutine(InitEndAnim());
                    CurrentState = State.END_ANIM;
                }

                // Event value is level * 10 + stage + 1; survival level 1 back at stage 1 sends
                // 12.
                GoogleUniversalAnalytics.Instance.sendEventHit("Game", "Stage", "stage", m_SurvivalLvl * 10 + (m_CurrentStage + 1));
            }
        }
        else if (CurrentState == State.WAIT_DISPLAY_LEVEL)
        {
            // Lasts a single tick: starts the banner and returns straight to NORMAL.
            StartCoroutine(StartDisplayLevel());

            CurrentState = State.NORMAL;
            m_Music.PlayGame();
        }
    }

    /// <summary>
    /// Survival number is level * 10 + stage, so level 1 stage 3 shows 13; the sound follows 0.4 s
    /// after the trigger.
    /// </summary>
    IEnumerator StartDisplayLevel()
    {
        Animator anim = m_LevelImage.GetComponent<Animator>();
        anim.SetTrigger("Level");

        if (m_IsSurvivalMode)
        {
            m_LevelImage.GetComponentInChildren<Text>().text = m_SurvivalText + " - " + (m_SurvivalLvl * 10 + m_CurrentStage).ToString();
        }
        else
        {
            m_LevelImage.GetComponentInChildren<Text>().text = m_LevelText + " - " + m_CurrentStage.ToString();
        }

        yield return new WaitForSeconds(0.4f);
        SoundManager.PlaySound("Sounds/completetask");

        yield break;
    }

    /// <summary>
    /// Every ship except the player gets a flee component. Active waves are reset and cleared, but
    /// waves already waiting in m_WaveWaitingEnd are left alone.
    /// </summary>
    void FleeBattleField()
    {
        for (int i = 0; i < Spaceship.s_Spaceships.Count; ++i)
        {
            if (Spaceship.s_Spaceships[i].GetComponent<Player>())
                continue;

            Spaceship.s_Spaceships[i].gameObject.AddComponent<FleeBattleField>();
        }

        foreach (Wave w in m_CurrentWaves)
        {
            w.Reset();
        }
        m_CurrentWaves.Clear();
    }

    /// <summary>
    /// Ignored while a boss is alive. Otherwise it clears the field and stores the ship as the
    /// special boss, which pauses wave generation in FixedUpdate.
    /// </summary>
    public void GenerateSpeedShip()
    {
        if (m_CurrentBoss != null)
            return;

        FleeBattleField();
        
        GameObject speedShip = Instantiate(Resources.Load<GameObject>("Prefabs/Spaceships/SpeedShip")) as GameObject;
        m_CurrentSpecialBoss = speedShip;
    }
    
    float k_Time = 0.5f;
    /// <summary>
    /// A wave whose Update returns true leaves the active list; if it has not ended yet it is
    /// parked in m_WaveWaitingEnd until FixedUpdate sees it end. A new wave is added only while
    /// under the stage cap and at least 2 s after the previous one.
    /// </summary>
    void GenerateWave()
    {
        for (int i = 0; i < m_CurrentWaves.Count; ++i)
        {
            if (m_CurrentWaves[i].Update(Time.fixedDeltaTime))
            {
                if (!m_CurrentWaves[i].IsEnded())
                {
                    m_WaveWaitingEnd.Add(m_CurrentWaves[i]);
                }

                m_CurrentWaves.RemoveAt(i--);
            }
        }

        if (m_CurrentWaves.Count < m_NbWave[m_CurrentStage] &&  Time.realtimeSinceStartup - m_TimeLastEnemy > 2.0f)
        {
			m_TimeLastEnemy = Time.realtimeSinceStartup;
			m_CurrentWave = UnityEngine.Random.Range(0, m_WaveByStage[m_CurrentStage].Count);

			Wave w = m_WaveByStage[m_CurrentStage][m_CurrentWave];
			int nb = 0;
			// Wave objects come straight from m_WaveByStage and are reused, so the same m_ID is
			// rerolled, up to 100 times. If every ID is already active, the last pick is added
			// anyway as a duplicate.
			while(nb < 100 && m_CurrentWaves.Find((Wave _w) => { return _w.m_ID == m_WaveByStage[m_CurrentStage][m_CurrentWave].m_ID; }) != null)
			{
				m_CurrentWave = UnityEngine.Random.Range(0, m_WaveByStage[m_CurrentStage].Count);
				w = m_WaveByStage[m_CurrentStage][m_CurrentWave];
				nb ++;
			}

			// Logged when more than 10 rerolls were needed.
			if(nb > 10)
			{
				Debug.LogError("Generate wave has no issues !");
			}

			m_CurrentWaves.Add(w);
        }
    }

    /// <summary>
    /// One call in twenty spawns a NyanShip before any toggle is checked. Otherwise the random
    /// value is split into NbSpecialShip equal slots taken in a fixed order: bomber, aid ship,
    /// energyser, dropper, speeder. With two counted types, below 0.5 gives a bomber and anything
    /// else an aid ship, whichever toggles are on.
    /// </summary>
    private void GenerateSpecialShip()
    {
        if (UnityEngine.Random.value < 0.05f)
        {
            Instantiate(Resources.Load<GameObject>("Prefabs/Spaceships/NyanShip"));
            return;
        }
        if (NbSpecialShip() == 0)
            return;

        float rand = UnityEngine.Random.value;

        float diff = 1.0f / NbSpecialShip();

        if (rand < diff)
        {
            GameObject bomber = Instantiate(Resources.Load<GameObject>("Prefabs/Spaceships/Bomber")) as GameObject;
        }
        else if (rand < 2 * diff)
        {
            GameObject Aidship = Instantiate(Resources.Load<GameObject>("Prefabs/Spaceships/AidShip")) as GameObject;
        }
        else if (rand < 3 * diff)
        {
            GameObject energyser = Instantiate(Resources.Load<GameObject>("Prefabs/Spaceships/Energyser")) as GameObject;
        }
        else if (rand < 4 * diff)
        {
            // The integer Range gives 1 or 2, formatted as "01" or "02".
            GameObject dropper = Instantiate(Resources.Load<GameObject>("Prefabs/Spaceships/Droper_" + UnityEngine.Random.Range(1, 3).ToString("D2"))) as GameObject;
        }
        else if (rand < 5 * diff)
        {
            GameObject speeder = Instantiate(Resources.Load<GameObject>("Prefabs/Spaceships/Speeder")) as GameObject;
        }
    }

    /// <summary>
    /// Only a TriggerEvent named "Launched" is handled; it starts play by showing the level banner
    /// and enabling guns.
    /// </summary>
    public override void OnEvent(BaseEvent action)
    {
        base.OnEvent(action);

        TriggerEvent trigger = action as TriggerEvent;
        if (trigger == null)
            return;

        if (trigger.Event != "Launched")
            return;

        CurrentState = State.WAIT_DISPLAY_LEVEL;
        ActivateGun(true);

        return;
    }

    /// <summary>
    /// Blinks three times at 0.5 s intervals, about 2.5 s in all, while the boss spawns on the next
    /// tick.
    /// </summary>
    IEnumerator Warning()
    {
        m_Warning.SetActive(true);

        SoundManager.PlaySound("Sounds/alarm", 0.5f);
        yield return new WaitForSeconds(0.5f);
        m_Warning.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        m_Warning.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        m_Warning.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        m_Warning.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        m_Warning.SetActive(false);
    }

    public Image m_LevelImage;

    /// <summary>
    /// Waves taken off the active list that still have to report IsEnded.
    /// </summary>
    List<Wave> m_WaveWaitingEnd = new List<Wave>();

    bool m_IsComing = true;
    float m_DecalDist;
    float m_PosX;
    int m_CurrentWave;
    float m_Time;
    /// <summary>
    /// m_DecalDist is half the screen height but at least 600: 1080 px gives 600 and 1440 px gives
    /// 720. m_PosX starts at its negative.
    /// </summary>
    private void InitGUI()
    {
        m_DecalDist = Mathf.Max(Screen.height * 0.5f, 600);
        m_PosX = -m_DecalDist;
    }
}
