/*
 * A boss with two state machines run each physics step. m_State flies it to (0, 8), then back and
 * forth between x = -5 and x = 5. Meanwhile m_SecondaryState waits for life to reach a quarter of
 * its maximum, turns the wings open over two seconds, then enables the four wing guns once.
 */
using UnityEngine;
using System.Collections.Generic;

public class Boss_02 : BaseBoss 
{
	private enum State
	{
		START,
		MOVE_RIGHT,
		MOVE_LEFT,
		MOVE_CENTER,
		WAIT_LOWER_LIFE,
		OPEN_WINGS,
		ACTIVE_GUNS,
		END,
	};

	List<Gun> m_Guns = new List<Gun>();

	private State m_State;
	/// <summary>
	/// Reuses the State enum for the wing phase: WAIT_LOWER_LIFE, OPEN_WINGS, ACTIVE_GUNS, then
	/// END, after which nothing more happens.
	/// </summary>
	private State m_SecondaryState;

	private Transform m_RightWing;
	private Transform m_LeftWing;

	/// <summary>
	/// Wing opening timer in seconds, starting at the default 0.
	/// </summary>
	private float m_Time;

	private AudioSource m_audio;

	protected override void Init ()
	{
		base.Init();
		
		transform.position = new Vector3(0, 20, 0);
		m_Spaceship = GetComponent<Spaceship>();
		
		m_State = State.START;
		m_SecondaryState = State.WAIT_LOWER_LIFE;

		m_LeftWing = transform.FindChild("LeftWing");
		m_RightWing = transform.FindChild("RightWing");
		
		// On active les gatlings pour mode fou
		m_Guns.Add(transform.Find("LeftWing/DoubleBigGun/InvisibleGun1").GetComponent<Gun>());
		m_Guns.Add(transform.Find("LeftWing/DoubleBigGun/InvisibleGun2").GetComponent<Gun>());
		m_Guns.Add(transform.Find("RightWing/DoubleBigGun/InvisibleGun1").GetComponent<Gun>());
		m_Guns.Add(transform.Find("RightWing/DoubleBigGun/InvisibleGun2").GetComponent<Gun>());
	}

	protected override void Destroy ()
	{
		base.Destroy ();

		if (m_audio)
			m_audio.Stop ();
	}

	protected override void FixUpdate ()
	{
		base.FixUpdate ();

		if (m_State == State.START)
			StartState ();
		else if (m_State == State.MOVE_CENTER)
			StartState ();
		else if (m_State == State.MOVE_RIGHT)
			MoveRightState ();
		else if (m_State == State.MOVE_LEFT)
			MoveLeftState ();

		if (m_SecondaryState == State.WAIT_LOWER_LIFE)
		{
			// With a max life of 400 this triggers at 100 or below; the motor sound starts
			// together with the wing opening.
			if (m_Spaceship.Life <= m_Spaceship.m_MaxLife * 0.25)
			{
				m_SecondaryState = State.OPEN_WINGS;
				m_audio = SoundManager.PlaySoundManipulable("Sounds/motorRotation", 0.5f, false);
			}
		}
		else if (m_SecondaryState == State.OPEN_WINGS)
			OpenWings ();

		else if (m_SecondaryState == State.ACTIVE_GUNS)
			ActiveGuns ();
	}

	private void StartState()
	{
		Vector3 distance = new Vector3(0, 8, 0) - m_Spaceship.transform.position;
		m_Spaceship.Force = distance;
		
		if (distance.magnitude <= 0.1f)
			m_State = State.MOVE_RIGHT;
	}
	
	private void MoveRightState()
	{
		Vector3 distance = new Vector3(-5, 8, 0) - m_Spaceship.transform.position;
		m_Spaceship.Force = distance;
		
		if (distance.magnitude <= 0.1f)
			m_State = State.MOVE_LEFT;
	}
	
	private void MoveLeftState()
	{
		Vector3 distance = new Vector3(5, 8, 0) - m_Spaceship.transform.position;
		m_Spaceship.Force = distance;
		
		if (distance.magnitude <= 0.1f)
			m_State = State.MOVE_RIGHT;
	}

	private void OpenWings()
	{
		m_Time += Time.fixedDeltaTime;
		// t runs from 0 to 1 over two seconds: after 1 s each wing is turned 45 degrees, the left
		// wing positive and the right negative.
		float t = m_Time/ 2;

		m_LeftWing.localRotation = Quaternion.Slerp (Quaternion.identity, Quaternion.Euler(new Vector3(0, 0, 90)), t);
		m_RightWing.localRotation = Quaternion.Slerp (Quaternion.identity, Quaternion.Euler (new Vector3 (0, 0, -90)), t);

		if (t >= 1)
		{
			m_Time = 0;
			m_SecondaryState = State.ACTIVE_GUNS;
		}
	}

	private void ActiveGuns()
	{
		// Enables the guns in one step, then moves to END so this runs only once.
		foreach(Gun gun in m_Guns)
			gun.enabled = true;

		m_SecondaryState = State.END;
	}
}
