/*
 * Drives a boss that descends to a hover point and then sweeps back and forth along y = 8, while
 * the guns under m_Rotate and m_RotateContinue are switched on and off on separate timers. Each
 * fixed step first runs the movement state, which pushes the spaceship by setting its Force to the
 * remaining offset, then advances both timers.
 */
using UnityEngine;

public class Boss_09 : BaseBoss 
{
	public Transform m_Rotate;
	public Transform m_RotateContinue;
	private bool m_IsGunActive;
	private bool m_IsGunContinuousActive;
	private float m_Time;
	private float m_TimeContinuous;
	private State m_State;
	
	#region Init
	protected override void Init()
	{
		base.Init();
		// Starts at y = 20 in state START, which pulls it down to (0, 8).
		transform.position = new Vector3(0f, 20f, 0f);
		m_Spaceship = GetComponent<Spaceship>();
		m_State = State.START;
		// m_Time starts at -1, so the first burst of the pulsing guns begins 6 seconds in; after
		// that they stay on for 1 second and off for 5.
		m_Time = -1f;	
		// The continuous guns start 2 seconds into their 4 second wait, so they first fire after 2
		// seconds, then alternate 2 seconds on and 4 off.
		m_TimeContinuous = 2f;
	}

	public void ActivateGuns(bool isActive)
	{
		// Every child of the pivot must carry a Gun component.
		for(int i=0; i<m_Rotate.childCount; i++)
		{
			m_Rotate.GetChild(i).GetComponent<Gun>().enabled = isActive;
		}
	}

	public void ActivateContinousGuns(bool isActive)
	{
		for(int i=0; i<m_RotateContinue.childCount; i++)
		{
			m_RotateContinue.GetChild(i).GetComponent<Gun>().enabled = isActive;
		}
	}

	#endregion

	#region Logic
	protected override void FixUpdate()
	{
		base.FixUpdate();

		if(m_State == State.START) {
			StartState();
		}
		else if(m_State == State.MOVE_CENTER) {
			StartState();
		}
		else if(m_State == State.MOVE_RIGHT) {
			MoveRightState();
		}
		else if(m_State == State.MOVE_LEFT) {
			MoveLeftState();
		}

		m_Time+=Time.fixedDeltaTime;
		if(!m_IsGunActive && m_Time >= 5f)
		{
			m_Time = 0f;
			m_IsGunActive = true;
			ActivateGuns(m_IsGunActive);
		}
		// Not an else: right after activation m_Time is 0, so this check fails in the same step.
		if(m_IsGunActive && m_Time >= 1f)
		{
			m_Time = 0f;
			m_IsGunActive = false;
			ActivateGuns(m_IsGunActive);
		}

		m_TimeContinuous+=Time.fixedDeltaTime;
		if(!m_IsGunContinuousActive && m_TimeContinuous >= 4f)
		{
			m_TimeContinuous = 0f;
			m_IsGunContinuousActive = true;
			ActivateContinousGuns(m_IsGunContinuousActive);
		}
		else if(m_IsGunContinuousActive && m_TimeContinuous >= 2f)
		{
			m_TimeContinuous = 0f;
			m_IsGunContinuousActive = false;
			ActivateContinousGuns(m_IsGunContinuousActive);
		}
	}

	private enum State
	{
		START,
		MOVE_RIGHT,
		MOVE_LEFT,
		MOVE_CENTER
	}

	private void StartState()
	{
		Vector3 Dist = new Vector3(0f, 8f, 0f) - m_Spaceship.transform.position;
		// The force is the full remaining offset, so it weakens as the boss nears the target; the
		// state changes once the boss is within 0.1 units.
		m_Spaceship.Force = Dist;
		if(Dist.magnitude <=.1f)
		{
			m_State = State.MOVE_LEFT;
		}
	}

	private void MoveRightState()
	{
		Vector3 Dist = new Vector3(-5f, 8f, 0f) - m_Spaceship.transform.position;
		m_Spaceship.Force = Dist;
		if(Dist.magnitude <= .1f)
		{
			m_State = State.MOVE_CENTER;
		}
	}

	private void MoveLeftState()
	{
		Vector3 Dist = new Vector3(5f, 8f, 0f) - m_Spaceship.transform.position;
		m_Spaceship.Force = Dist;
		if(Dist.magnitude <= .1f)
		{
			m_State = State.MOVE_RIGHT;
		}
	}
	#endregion
}
