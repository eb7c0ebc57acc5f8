/*
 * The player's ship controller and stats holder. It registers as the lowest-priority input
 * listener and turns left-button or first-touch input into a steering force on its Spaceship. The
 * speed multiplier rises by four times any increase requested through MultiplierSpeed, and three
 * quarters of that rise is queued in m_SpeedToLoose. FixedUpdate drains the queue after a
 * one-second pause. When the ship dies on destroy, it hands distance, gold and score to an
 * end-game stats component and notifies the in-game GUI.
 */
using UnityEngine;

public class Player : BaseScript, IEventListener 
{
	
	public static bool IsOptimized = false;
	
	public static Player Instance;

	Spaceship m_Spaceship;
	public Spaceship Spaceship
	{
	    get
		{
			return m_Spaceship;
		}
	}
	
	public int m_GoldCrystal;
	
	public int m_Score;

	public int m_EnemyKilled;
	
	public int m_SpeedBoost;
	public int m_EnergyBoost;
	public int m_Aid;
	public int m_PerfectLaunch;
	public int m_Ultimate;
	
	public int m_TotalEnemyKilledByNuclearExplosion;
	public int m_BestEnemyKilledByNuclearExplosion;
	
	public int m_BestComboBoost;
	public int m_TotalRainbowBoost;
	public bool m_IsRainbowBoostActivate;
	
	
	public float m_MultiplierSpeed = 1f;
	public float m_GoldDropMultiplier = 1f;
	
	/// <summary>
	/// Adds one explosion's kills to the total and keeps the best single count.
	/// </summary>
	public void NuclearExplosion(int enemyKilled)
	{
		m_TotalEnemyKilledByNuclearExplosion += enemyKilled;
		if (m_BestEnemyKilledByNuclearExplosion < enemyKilled)
		{
			m_BestEnemyKilledByNuclearExplosion = enemyKilled;
		}
	}
	
	public float Speed
	{
		get
		{
			// Zero while the battlefield waits, whatever the multipliers are.
			if (BattleField.Instance.CurrentState == BattleField.State.WAIT)
				return 0;
			
			return m_Spaceship.m_CurrentSpeedUp*m_MultiplierSpeed*this.Spaceship.SpeedBonusPercent;
		}
		
	}
	float m_SpeedToLoose;

	/// <summary>
	/// Lowers the multiplier and the pending drain together, clamping them at 1 and 0.
	/// </summary>
	public void ReduceMultiplierSpeed(float reduce) 
	{
		m_MultiplierSpeed -= reduce;
		m_SpeedToLoose -= reduce;
		
		m_MultiplierSpeed = Mathf.Max(1, m_MultiplierSpeed);
		m_SpeedToLoose = Mathf.Max(0, m_SpeedToLoose);
	}
	
	public float MultiplierSpeed
	{
		get
		{
			return m_MultiplierSpeed;
		}
		set
		{
			// Setting 1.15 from 1 gives dif 0.15, so the multiplier jumps to 1.6 and 0.45 is
			// queued to drain, leaving 1.15 once drained.
			float dif = value - m_MultiplierSpeed;
			m_MultiplierSpeed += dif * 4f;
			m_SpeedToLoose += dif * 3f;
			// Each increase restarts the one-second pause before draining.
			m_Time = 0;
		}
	}
	

	float m_Time = 0;
	
	void Awake()
	{
		Instance = this;
		IsOptimized = PlayerPrefs.GetInt("optimization") == 1 ? true : false;
		m_Score = 0;
		m_Spaceship = GetComponent<Spaceship>();
		m_Spaceship.m_IsAllySpaceShip = true;
		m_Spaceship.transform.rotation = Quaternion.identity;
		
		if (BattleField.Instance)
		{
			// The stored gold multiplier is read and then reset to 1, so it applies only to this
			// battle.
			m_GoldDropMultiplier = PlayerPrefs.GetFloat("GoldDropMultiplier", 1f);
			PlayerPrefs.SetFloat("GoldDropMultiplier", 1f);
			PlayerPrefs.Save();
		}
		// Control lock defaults to on when the preference is missing.
		m_IsControlLockOn = PlayerPrefs.GetInt("ControlLockOn", 1) == 1 ? true : false;
		if (Screen.height > 800)
		{
			m_CorrectionHauteur = 2;
		}
	}
	
	void FixedUpdate()
	{
		if (m_MultiplierSpeed < 1)
			m_MultiplierSpeed = 1;
		if (m_SpeedToLoose > 0)
		{
			m_Time += Time.fixedDeltaTime;
			// Drains 10 units per second once the pause passes; with a 0.02 s step that is 0.2 per
			// step, so 0.45 drains as 0.2, 0.2 and 0.05.
			if (m_Time > 1)
			{
				float toLose = Time.fixedDeltaTime * 0.5f * 20;
				if (m_SpeedToLoose > toLose)
				{
					m_SpeedToLoose -= toLose;
				}
				else
				{
					toLose = m_SpeedToLoose;
					m_SpeedToLoose = 0;
				}
				
				m_MultiplierSpeed -= toLose;
			}
		}
			
	}
	
	protected override void Init()
	{
		base.Init();
		InputManager.Instance.AddListener(this, InputManager.Priority.PLAYER);
	}
	
	protected override void Destroy()
	{
		base.Destroy();
		InputManager.Instance.RemoveListener(this);
		
		// End-game work runs only when the ship died, not for any other destroy.
		if (Spaceship.Life <= 0)
		{
			StatsEndGame stat = Camera.main.gameObject.AddComponent<StatsEndGame>();
			stat.m_Dist = (int)BattleField.Instance.m_CurrentDist;
			stat.m_NbGoldCrystal = m_GoldCrystal;
			stat.m_Score = m_Score;
			// The component is filled in before it is enabled.
			stat.enabled = false;
			Camera.main.GetComponent<StatsEndGame>().enabled = true;
			BattleField.Instance.CurrentState = BattleField.State.NONE;
			
			NewStageInfo.Instance.Dead();
			DistBattleField.Instance.Dead();
			NewUtimateButton.Instance.Dead();
			InGameQuestGUI.Instance.Dead();
		}
		
		
	}
	
	
	
	bool m_IsControlLockOn = false;
	public override void OnEventBegin(ActionEvent action)
	{
		base.OnEventBegin(action);
		
		
		if (action.Action == InputManager.Action.MOUSE_LEFT)
		{
			if (!m_IsControlLockOn)
			{
				// With the lock off, the touch start is the origin for relative dragging.
				m_LastPos = action.Position;
			}
			action.Invalidate();
		}
	}

	Vector2 m_LastPos;
	float m_CorrectionHauteur = 2;
	public override void OnEventUpdate(ActionEvent action)
	{
		base.OnEventUpdate(action);
		
		if (action.Action == InputManager.Action.MOUSE_LEFT)
		{
			if (m_IsControlLockOn)
			{
				// With the lock on, the ship is pulled toward a point m_CorrectionHauteur units
				// above the finger.
				m_Spaceship.Force = action.Position - (Vector2)this.transform.position + Vector2.up * m_CorrectionHauteur;
			}
			else
			{
				// With the lock off, the force is the finger movement since the last frame.
				m_Spaceship.Force = action.Position - m_LastPos;
				m_LastPos = action.Position;
			}
			
			action.Invalidate();
		}	
	}
	
}
