/*
 * A boss driven by a state machine run each physics step. It flies to (0, 8) and turns to 225
 * degrees, dashing to (1, 0) and back while detachable parts remain. It then turns through 135 to
 * 180 degrees and charges its lasers for two seconds. Next it fires them while sweeping to x = 5,
 * x = -5 and the centre before starting over. Its big guns are halted while charging and allowed
 * again when the lasers stop.
 */
using UnityEngine;
using System.Collections.Generic;

public class Boss_01 : BaseBoss 
{
	private enum State
	{
		START,
		ROTATE_LEFT,
		ROTATE_RIGHT,
		ROTATE_CENTER,
		PREPARE_LASER,
		MOVE_RIGHT,
		MOVE_LEFT,
		MOVE_CENTER,
		MOVE_FRONT,
		MOVE_BACK,
	};

	/// <summary>
	/// The four hidden cannons of the two big double guns, looked up in Init. They are stopped
	/// while lasers charge and allowed to shoot again in StopLasers.
	/// </summary>
	public List<Gun> m_BigGuns = new List<Gun>();
	public Gun m_LaserLeftCenter;
	public Gun m_LaserRightCenter;
	public Gun m_LaserLeft;
	public Gun m_LaserRight;

	/// <summary>
	/// Turn speed in degrees per second used by the rotate states.
	/// </summary>
	public float m_MaxAngle = 20f;

	/// <summary>
	/// Red charge effects, one per laser muzzle, shown only during PREPARE_LASER.
	/// </summary>
	private GameObject m_PrepareLaserLeftCenter;
	private GameObject m_PrepareLaserRightCenter;
	private GameObject m_PrepareLaserLeft;
	private GameObject m_PrepareLaserRight;

	/// <summary>
	/// Charge timer in seconds. -1 means the charge has not begun, which tells PrepareLasersState
	/// to run its one-time setup.
	/// </summary>
	private float m_Time;

	/// <summary>
	/// Handle of the looped laser sound, stopped when lasers stop or the boss is destroyed.
	/// </summary>
	private AudioSource m_audio;

	private State m_State;


	protected override void Init ()
	{
		base.Init ();
		
		transform.position = new Vector3(0, 20, 0);
		m_Spaceship = GetComponent<Spaceship>();
		
		m_LaserLeftCenter = transform.FindChild("LaserLeftCenter").GetComponent<Gun>();
		m_LaserRightCenter = transform.FindChild("LaserRightCenter").GetComponent<Gun>();
		m_LaserLeft = transform.Find("LeftWingClose/LeftWingOpen/LaserLeft").GetComponent<Gun>();
		m_LaserRight = transform.Find("RightWingClose/RightWingOpen/LaserRight").GetComponent<Gun>();
		
		m_BigGuns.Add(transform.Find("BigDoubleGunLeft/InvisibleGunL").GetComponent<Gun>());
		m_BigGuns.Add(transform.Find("BigDoubleGunLeft/InvisibleGunR").GetComponent<Gun>());
		m_BigGuns.Add(transform.Find("BigDoubleGunRight/InvisibleGunL").GetComponent<Gun>());
		m_BigGuns.Add(transform.Find("BigDoubleGunRight/InvisibleGunR").GetComponent<Gun>());
		
		// Lasers start disabled; only FireLasers allows them to shoot.
		m_LaserLeftCenter.m_IsAllowToShoot = false;
		m_LaserRightCenter.m_IsAllowToShoot = false;
		m_LaserLeft.m_IsAllowToShoot = false;
		m_LaserRight.m_IsAllowToShoot = false;
		
		m_State = State.START;
		
		GameObject obj = Resources.Load<GameObject>("Prefabs/Impacts/LaserImpact");
		m_PrepareLaserLeftCenter = Instantiate(obj) as GameObject;
		m_PrepareLaserRightCenter = Instantiate(obj) as GameObject;
		m_PrepareLaserLeft = Instantiate(obj) as GameObject;
		m_PrepareLaserRight = Instantiate(obj) as GameObject;
		
		m_PrepareLaserLeftCenter.GetComponent<ParticleSystem>().startColor = Color.red;
		m_PrepareLaserRightCenter.GetComponent<ParticleSystem>().startColor = Color.red;
		m_PrepareLaserLeft.GetComponent<ParticleSystem>().startColor = Color.red;
		m_PrepareLaserRight.GetComponent<ParticleSystem>().startColor = Color.red;
		
		// Each effect is parented to the first bullet anchor of its laser and zeroed, so it sits
		// on the muzzle and follows it.
		m_PrepareLaserLeftCenter.transform.parent = m_LaserLeftCenter.m_AnchorsBullet[0].transform;
		m_PrepareLaserRightCenter.transform.parent = m_LaserRightCenter.m_AnchorsBullet[0].transform;
		m_PrepareLaserLeft.transform.parent = m_LaserLeft.m_AnchorsBullet[0].transform;
		m_PrepareLaserRight.transform.parent = m_LaserRight.m_AnchorsBullet[0].transform;
		
		m_PrepareLaserLeftCenter.transform.localPosition = Vector3.zero;
		m_PrepareLaserRightCenter.transform.localPosition = Vector3.zero;
		m_PrepareLaserLeft.transform.localPosition = Vector3.zero;
		m_PrepareLaserRight.transform.localPosition = Vector3.zero;
		
		m_PrepareLaserLeftCenter.SetActive(false);
		m_PrepareLaserRightCenter.SetActive(false);
		m_PrepareLaserLeft.SetActive(false);
		m_PrepareLaserRight.SetActive(false);
		
		m_Time = -1;
	}

	protected override void Destroy ()
	{
		base.Destroy ();

		if (m_audio)
			m_audio.Stop ();
	}

	private void FixedUpdate () 
	{
		// MOVE_CENTER reuses StartState, so reaching the centre again leads back to ROTATE_LEFT
		// and stops the lasers fired during the sweep.
		if (m_State == State.START)
			StartState ();
		else if (m_State == State.MOVE_CENTER)
			StartState();
		else if (m_State == State.MOVE_RIGHT)
			MoveRightState ();
		else if(m_State == State.MOVE_LEFT)
			MoveLeftState ();
		else if (m_State == State.ROTATE_CENTER)
			RotateCenterState ();
		else if (m_State == State.ROTATE_RIGHT)
			RotateRightState ();
		else if (m_State == State.ROTATE_LEFT)
			RotateLeftState ();
		else if (m_State == State.PREPARE_LASER)
			PrepareLasersState ();
		else if(m_State == State.MOVE_FRONT)
			MoveFrontState ();
		else if(m_State == State.MOVE_BACK)
			MoveBackState ();
	}

	private void MoveBackState()
	{
		Vector3 distance = new Vector3(0, 8, 0) - m_Spaceship.transform.position;
		m_Spaceship.Force = distance;
		
		if (distance.magnitude <= 0.1f)
		{
			// Stopping lasers on return also lets the big guns shoot again.
			m_State = State.ROTATE_RIGHT;
			StopLasers();
		}
	}

	private void MoveFrontState()
	{
		Vector3 distance = new Vector3(1, 0, 0) - m_Spaceship.transform.position;
		m_Spaceship.Force = distance;
		
		if (distance.magnitude <= 0.1f)
		{
			m_State = State.MOVE_BACK;
			StopLasers();
		}
	}

	private void FireLasers()
	{
		m_LaserLeftCenter.m_IsAllowToShoot = true;
		m_LaserRightCenter.m_IsAllowToShoot = true;

		m_audio = SoundManager.PlaySoundManipulable("Sounds/laser", 2.0f, true);
		
		// Wing lasers are used only while the left wing laser object is active; the right one
		// follows the left one's state.
		if(m_LaserLeft.gameObject.activeSelf)
		{
			m_LaserLeft.m_IsAllowToShoot = true;
			m_LaserRight.m_IsAllowToShoot = true;
		}
	}
	
	private void StopLasers()
	{
		m_LaserLeftCenter.StopShoot();
		m_LaserRightCenter.StopShoot();

		if (m_audio)
		{
			m_audio.Stop();
			Destroy(m_audio.gameObject);
		}
		
		if(m_LaserLeft.gameObject.activeSelf)
		{
			m_LaserLeft.StopShoot();
			m_LaserRight.StopShoot();
		}
		
		foreach (Gun gun in m_BigGuns)
			gun.m_IsAllowToShoot = true;
	}
	
	private void PrepareLasersState()
	{
		// First step of the charge: halts the big guns, shows the charge effects and, with life
		// above 100, detaches the parts. It then sets the timer to 0 so this runs once.
		if (m_Time < 0)
		{
			foreach (Gun gun in m_BigGuns)
				gun.StopShoot();

			m_PrepareLaserLeftCenter.SetActive(true);
			m_PrepareLaserRightCenter.SetActive(true);

			if (m_LaserLeft.gameObject.activeSelf)
			{
				m_PrepareLaserLeft.SetActive(true);
				m_PrepareLaserRight.SetActive(true);
			}

			m_Time = 0;
			
			// On detach les lasers
			if (m_Spaceship.Life > 100)
			{
				DetachPart[] parts = transform.GetComponentsInChildren<DetachPart>();
				foreach (DetachPart part in parts)
					part.Detach();
			}
			
			SoundManager.PlaySound("Sounds/laserCharge", 3);
		}

		// After 2 seconds of fixed steps (100 steps at 0.02 s) it hides the effects, fires and
		// heads to MOVE_LEFT. The timer resets to -1 for the next charge.
		m_Time += Time.fixedDeltaTime;
		if (m_Time >= 2)
		{
			m_State = State.MOVE_LEFT;
			
			m_PrepareLaserLeftCenter.SetActive(false);
			m_PrepareLaserRightCenter.SetActive(false);

			if (m_LaserLeft.gameObject.activeSelf)
			{
				m_PrepareLaserLeft.SetActive(false);
				m_PrepareLaserRight.SetActive(false);
			}

			FireLasers ();
			
			m_Time = -1;
		}
	}

	private void RotateLeftState ()
	{
		Quaternion currentRotation = m_Spaceship.transform.rotation;
		Quaternion newRotation = Quaternion.Euler (new Vector3 (0, 0, 225f));
		// t is the fraction of the remaining angle covered this step. At 20 degrees per second and
		// a 0.02 s step, 45 degrees left gives t = 0.4 / 45, about 0.009, so the ship turns 0.4
		// degrees. t reaches 1 once 0.4 degrees or less remain.
		float t = m_MaxAngle * Time.fixedDeltaTime / Quaternion.Angle (currentRotation, newRotation);
		t = Mathf.Clamp (t, 0, 1);
		Quaternion quat = Quaternion.Slerp (currentRotation, newRotation, t);
		m_Spaceship.transform.rotation = quat;

		if (t >= 1)
		{
			// While any detachable part is still attached it dashes forward before the laser
			// phase; otherwise it goes straight to the right turn.
			if(m_Spaceship.GetComponentInChildren<DetachPart>() != null)
				m_State = State.MOVE_FRONT;
			else
				m_State = State.ROTATE_RIGHT;
		}
	}
	
	private void RotateRightState ()
	{
		Quaternion currentRotation = m_Spaceship.transform.rotation;
		Quaternion newRotation = Quaternion.Euler (new Vector3 (0, 0, 135f));
		float t = m_MaxAngle * Time.fixedDeltaTime / Quaternion.Angle (currentRotation, newRotation);
		Quaternion quat = Quaternion.Slerp (currentRotation, newRotation, t);
		m_Spaceship.transform.rotation = quat;
		
		// Same step rule as RotateLeftState, settling at 135 degrees before the centre turn.
		if (t >= 1)
			m_State = State.ROTATE_CENTER;
	}
	
	private void RotateCenterState ()
	{
		Quaternion currentRotation = m_Spaceship.transform.rotation;
		Quaternion newRotation = Quaternion.Euler (new Vector3 (0, 0, 180));
		float t = m_MaxAngle * Time.fixedDeltaTime / Quaternion.Angle (currentRotation, newRotation);
		Quaternion quat = Quaternion.Slerp (currentRotation, newRotation, t);
		m_Spaceship.transform.rotation = quat;
		
		if (t >= 1)
			m_State = State.PREPARE_LASER;
	}

	private void StartState ()
	{
		Vector3 distance = new Vector3(0, 8, 0) - m_Spaceship.transform.position;
		m_Spaceship.Force = distance;
		
		if (distance.magnitude <= 0.1f)
		{
			m_State = State.ROTATE_LEFT;
			StopLasers();
		}
	}
	
	private void MoveRightState()
	{
		Vector3 distance = new Vector3(-5, 8, 0) - m_Spaceship.transform.position;
		m_Spaceship.Force = distance;
		
		if (distance.magnitude <= 0.1f)
			m_State = State.MOVE_CENTER;
	}

	private void MoveLeftState()
	{
		Vector3 distance = new Vector3(5, 8, 0) - m_Spaceship.transform.position;
		m_Spaceship.Force = distance;
		
		if (distance.magnitude <= 0.1f)
			m_State = State.MOVE_RIGHT;
	}
}
