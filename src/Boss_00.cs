/*
 * A boss that flies in to (0, 8), then shuttles between x = 5, x = -5 and the centre. It is pulled
 * toward each target by a force equal to the remaining offset. Once its life drops to 50 or less,
 * it speeds up its slow guns one time.
 */
using UnityEngine;

public class Boss_00 : BaseBoss 
{
	private enum State
	{
		START,
		MOVE_RIGHT,
		MOVE_LEFT,
		MOVE_CENTER
	};

	private bool m_IsAngryModActive = false;
	private State m_State;


    protected override void Init()
    {
        base.Init();

        transform.position = new Vector3(0, 20, 0);
        m_Spaceship = GetComponent<Spaceship>();
		m_State = State.START;
    }

	protected override void FixUpdate()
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

		if (!m_IsAngryModActive && m_Spaceship.Life <= 50)
		{
			Gun[] guns = transform.GetComponentsInChildren<Gun>();
			foreach (Gun gun in guns)
			{
				// Only guns with an attack speed under 0.5 are changed: the speed doubles (0.3
				// becomes 0.6) and the delay halves. Every gun is restarted.
				if (gun.m_AttackSpeed < 0.5f)
				{
					gun.m_AttackSpeed *= 2;
					gun.m_DelayAttack *= 0.5f;
				}
				gun.RestartShoot();
			}
			
			m_IsAngryModActive = true;
		}
	}

	private void StartState ()
	{
		Vector3 distance = new Vector3(0, 8, 0) - m_Spaceship.transform.position;
		m_Spaceship.Force = distance;

		if (distance.magnitude <= 0.1f)
			m_State = State.MOVE_LEFT;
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
