/*
 * Runs one wave of enemies as a state machine that a caller advances with Update(dt). Entries in
 * m_Ennemies are spawned in order, each m_NbOccurs times, with timed waits between spawns. After
 * the last spawn the wave either waits until all its ships are destroyed or waits m_TimeNextWave
 * seconds, then reaches END and Update returns true. IsEnded lets the caller poll for leftover
 * ships and resets the wave for reuse once none remain. Killing every spawned ship can award a
 * chain combo bonus.
 */
using UnityEngine;
using System.Collections.Generic;

public class Wave
{
	/// <summary>
	/// One spawn entry: the prefab name under Prefabs/Spaceships, the spline it follows, how many
	/// copies, the delay between copies, the delay before the next entry, and an optional random
	/// first-shot delay range.
	/// </summary>
	public class Ennemi
	{
		public string m_Ennemi;
		public float m_TimeNextOccur;
		public string m_Spline;
		public int m_NbOccurs;
		public float m_TimeNextEnnemi;
		public bool m_IsRandomStartShoot;
		public float m_MinStartShoot;
		public float m_MaxStartShoot;
	}
	public List<Ennemi> m_Ennemies = new List<Ennemi>();
	public bool m_IsWaitingEndWave;
	public int m_ScoreChainCombo = 1000;
	public float m_TimeNextWave;

	public bool m_IsChainComboPossible;	
	public Vector3 m_PositionLastEnnemiKilled = Vector3.zero;
	
	
	enum State
	{
		GENERATE_CURRENT_ENNEMI,
		WAIT_NEXT_ENNEMI,
		WAIT_NEXT_OCCURS,
		WAIT_END_TIME_WAVE, //time end of wave
		WAIT_END_WAVE, // wait spaceships of wave dead
		END,
	}
	/// <summary>
	/// Seconds since the last spawn; it is zeroed on each spawn, so both the occurrence delays and
	/// m_TimeNextWave count from the most recent ship.
	/// </summary>
	public float m_Time;
	public int m_CurrentEnnemi;
	public int m_CurrentOccur;
	public int m_EnnemisKilled;
	int m_EnnemisPoped;
	State m_State;

	public List<GameObject> m_LoadedEnnemis = new List<GameObject>();

	
	public int m_ID;
	
	public void Reset()
	{
		m_Time = 0f;
		m_CurrentEnnemi = 0;
		m_CurrentOccur = 0;
		m_EnnemisKilled = 0;
	    m_EnnemisPoped = 0;
		m_State = State.GENERATE_CURRENT_ENNEMI;
	}


	/// <summary>
	/// Prunes destroyed ships; if any remain it returns false, otherwise it resets counters and
	/// state so the wave can be replayed.
	/// </summary>
	public bool IsEnded()
	{
		WaitEndWave();
		if(m_LoadedEnnemis.Count > 0)
		{
			return false;
		}
		Reset();
		return true;
	}
	
	/// <summary>
	/// Handles one state per call, and transitions take effect on the next call. For example, an
	/// entry with m_NbOccurs 3 and m_TimeNextOccur 0.5 spawns, waits 0.5 s, spawns, waits, spawns,
	/// then waits m_TimeNextEnnemi of the next entry.
	/// </summary>
	public bool Update(float dt)
	{
		m_Time += dt;
		
		if (m_State == State.GENERATE_CURRENT_ENNEMI)
		{
			GenerateCurrentEnnemi();
		}
		else if (m_State == State.WAIT_NEXT_OCCURS)
		{
			WaitNextOccur();
		}
		else if (m_State == State.WAIT_NEXT_ENNEMI)
		{
			WaitNextEnnemi();
		}
		else if (m_State == State.WAIT_END_WAVE)
		{
			WaitEndWave();
		}
		else if (m_State == State.WAIT_END_TIME_WAVE)
		{
			WaitEndTimeWave();
		}
		else if (m_State == State.END)
		{
			return true;
		}
		return false;
	}
	
	private void GenerateCurrentEnnemi()
	{
		GameObject spaceship = Object.Instantiate(Resources.Load<GameObject>("Prefabs/Spaceships/" + m_Ennemies[m_CurrentEnnemi].m_Ennemi)) as GameObject;
		Spaceship spaceShip = spaceship.GetComponent<Spaceship>();
		if (m_Ennemies[m_CurrentEnnemi].m_IsRandomStartShoot)
		{
			spaceShip.m_TimeBeforeShoot = Random.Range(m_Ennemies[m_CurrentEnnemi].m_MinStartShoot, m_Ennemies[m_CurrentEnnemi].m_MaxStartShoot);
		}
		if (m_IsChainComboPossible)
		{
			spaceShip.m_WaveOwner = this;
		}


		if (BattleField.Instance.m_IsSurvivalMode)
		{
			// Survival scales life exponentially: level 2 gives 20^2 = 400 times the base, and
			// each ship also gets an extra gun and twice the drops.
			spaceShip.m_MaxLife *= Mathf.Pow(20f, BattleField.Instance.m_SurvivalLvl);
			spaceShip.Life = spaceShip.m_MaxLife;
			spaceShip.m_WaveOwner = this;
			spaceShip.m_DropQuantity *= 2;
			GameObject gun = Object.Instantiate(Resources.Load<GameObject>("Prefabs/Guns/SimpleGun")) as GameObject;
			SimpleGun simpleGun = gun.GetComponent<SimpleGun>();
			if (BattleField.Instance.m_SurvivalLvl > 1)
			{
				// Gun upgrade tree 0 follows the survival level from level 2, capped at 4; tree 1
				// is always forced to 2.
				simpleGun.m_UpgradeTrees[0].ForceUpgradeLevel(Mathf.Min(BattleField.Instance.m_SurvivalLvl, 4));
			}
			simpleGun.m_UpgradeTrees[1].ForceUpgradeLevel(2);
			simpleGun.enabled = true;
			
			gun.transform.parent = spaceShip.transform;
			gun.transform.localPosition = Vector3.zero;
		}
		
		
		SteeringBehaviors steering = spaceship.GetComponent<SteeringBehaviors>();
		steering.m_SplineName = m_Ennemies[m_CurrentEnnemi].m_Spline;
		steering.MyInit();
		
		m_EnnemisPoped++;
		m_CurrentOccur++;
		m_LoadedEnnemis.Add(spaceship);
		m_Time = 0;
		// When the entry has spawned all its copies, the wave moves to the next entry; after the
		// last entry m_IsWaitingEndWave picks which end wait to use.
		if (m_CurrentOccur >= m_Ennemies[m_CurrentEnnemi].m_NbOccurs)
		{
			m_CurrentEnnemi++;
			m_CurrentOccur = 0;
			if (m_CurrentEnnemi >= m_Ennemies.Count)
			{
				
				if (m_IsWaitingEndWave)
				{
					m_State = State.WAIT_END_WAVE;
				}
				else
				{
					m_State = State.WAIT_END_TIME_WAVE;
				}
			}
			else
			{
				m_State = State.WAIT_NEXT_ENNEMI;
			}
		}
		else
		{
			m_State = State.WAIT_NEXT_OCCURS;
		}
	}
	
	public void WaitEndWave()
	{
		for (int i = 0; i < m_LoadedEnnemis.Count; ++i)
		{
			// A destroyed ship compares as false and is pruned; the first living one stops the
			// scan, so later entries are pruned on a later call.
			if (m_LoadedEnnemis[i])
			{
				return;
			}
			else 
			{
				m_LoadedEnnemis.RemoveAt(i--);
			}
		}

		CheckChainCombo();
		
		m_State = State.END;
	}

	void CheckChainCombo()
	{
		// All ennemis of the wave killed
		if(m_IsChainComboPossible && m_State != State.END && m_EnnemisKilled >= m_EnnemisPoped)
		{
            GameObject chainCombo = Object.Instantiate(Resources.Load<GameObject>("Prefabs/GUI/ChainCombo")) as GameObject;

            chainCombo.transform.position = m_PositionLastEnnemiKilled;

			Player.Instance.m_Score += m_ScoreChainCombo;
			
			// Sends a "Game"/"ChainCombo" analytics event for each combo awarded.
			GoogleUniversalAnalytics.Instance.sendEventHit("Game", "ChainCombo", null, -1);
		}
	}
	
	public void WaitEndTimeWave()
	{
		if (m_Time >= m_TimeNextWave)
		{
			m_State = State.END;
		}
	}
	
	public void WaitNextOccur()
	{
		if (m_Time >= m_Ennemies[m_CurrentEnnemi].m_TimeNextOccur)
		{
			m_State = State.GENERATE_CURRENT_ENNEMI;
		}
	}
	
	public void WaitNextEnnemi()
	{
		// m_CurrentEnnemi was already advanced at spawn, so this delay is read from the upcoming
		// entry, not the one just finished.
		if (m_Time >= m_Ennemies[m_CurrentEnnemi].m_TimeNextEnnemi)
		{
			m_State = State.GENERATE_CURRENT_ENNEMI;
		}
	}
}
