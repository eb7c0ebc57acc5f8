/*
 * Drives a magnet boss that alternates between moving with its magnetic field on and stopping to
 * shoot with it off. It flies to (0, 8), ramps the field and spin down over 2 seconds and shoots
 * for about 0.25 seconds. It then ramps them back up over 2 seconds and sweeps to x = 5, then x =
 * -5, then centre. Below 75% health a 3-second wait and a second burst come before the field
 * restarts. m_Time is the timer that every timed state shares, and each one resets it to 0 when it
 * hands over, which lets the shooting states detect their first step.
 */
using UnityEngine;
using System.Linq;

public class Boss_06 : BaseBoss
{
    private enum State
    {
        START,//move to top
        MOVE_RIGHT, //move to right
        MOVE_LEFT, //move to left
        MOVE_CENTER, //move to center
        STOP_MAGNET, //stop magnet
        SHOOT, //gun shoot
        START_MAGNET, //start magnet
        SECOND_SHOOT, //second gun shoot
        WAIT, //wait before second shoot
    };
    private State m_State;

    private float m_Time;

    public MagneticField m_MagnetField;

    public RotationScript m_RotateScript;

    private Gun[] m_Guns;


    protected override void Init()
    {
        base.Init();

        transform.position = new Vector3(0.0f, 20, 0.0f);
        m_Spaceship = GetComponent<Spaceship>();

        m_State = State.START;
        
        m_Time = 0;
        m_MagnetField.Activate();

        m_Guns = GetComponentsInChildren<Gun>();

        // Sets the magnet-bullet guns to the stopped state at spawn, so they do not fire before
        // the first SHOOT.
        StopShoot();
    }
    protected override void FixUpdate()
    {
        base.FixUpdate();

        if (m_State == State.START)
        {
            StartState(); //move center from top
        }
        else if (m_State == State.MOVE_CENTER)
        {
            StartState();
        }
        else if (m_State == State.MOVE_RIGHT)
        {
            MoveRightState(); //move from left to center
        }
        else if (m_State == State.MOVE_LEFT)
        {
            MoveLeftState(); //move center to left
        }
        else if (m_State == State.START_MAGNET)
        {
            StartMagnetState();
        }
        else if (m_State == State.STOP_MAGNET)
        {
            StopMagnetState();
        }
        else if (m_State == State.SHOOT)
        {
            ShootState();
        }
        else if (m_State == State.SECOND_SHOOT)
        {
            SecondShootState();
        }
        else if (m_State == State.WAIT)
        {
            WaitState();
        }
    }

    private void WaitState()
    {
        m_Time += Time.fixedDeltaTime;
        if (m_Time > 3)
        {
            m_State = State.SECOND_SHOOT;
            m_Time = 0;
        }
    }
    
    private void SecondShootState()
    {        
        // m_Time is 0 only on the first step after WAIT, so the guns are allowed to fire just once
        // per burst.
        if(m_Time == 0)
        {
            Shoot();
        }

        m_Time += Time.fixedDeltaTime;
        // With a 0.02-second step this passes on the 13th step, at about 0.26 seconds.
        if ( m_Time > 0.25f)
        {
            StopShoot();   

            m_State = State.START_MAGNET;

            m_Time = 0;
        }
    }

    private void ShootState()
    {        
        if(m_Time == 0)
        {
            Shoot();
        }

        m_Time += Time.fixedDeltaTime;
        if ( m_Time > 0.25f)
        {
            StopShoot();
            
            // Above 75% health the field restarts at once; at or below 75% the boss waits and
            // fires a second burst first.
            if(m_Spaceship.Life > m_Spaceship.m_MaxLife*0.75f)
            {
                m_State = State.START_MAGNET;
                SoundManager.PlaySound("Sounds/magneticActivation", 1.0f);
            }
            else
            {
                m_State = State.WAIT;
            }

            m_Time = 0;
        }
    }

    private void StopShoot()
    {
        foreach(Gun gun in m_Guns)
        {
            // Only guns with this bullet prefab are stopped here; Shoot enables every child gun.
            if(gun.m_PrefabBullet != "SimpleBulletMagnet")
            {
                continue;
            }

            gun.StopShoot();
        }
    }

    private void Shoot()
    {
        foreach(Gun gun in m_Guns)
        {
            gun.m_IsAllowToShoot = true;
        }
    }

    private void StopMagnetState()
    {
        m_Time += Time.fixedDeltaTime;
        // The ramp runs over 2 seconds. At m_Time = 1, t = 0.5, so the spin is 0.25 and the field
        // ratio is 150.
        m_RotateScript.m_RotationPerSec = Mathf.SmoothStep(0.5f, 0.0f, m_Time/2);
        m_MagnetField.m_Ratio = Mathf.SmoothStep(300, 0f, m_Time/2);

        if (m_Time > 2)
        {
            m_Time = 0;
            // The field is deactivated only after the ramp has reached zero.
            m_MagnetField.Deactivate();
            m_State = State.SHOOT;
        }
    }

    private void StartMagnetState()
    {
        m_Time += Time.fixedDeltaTime;
        m_RotateScript.m_RotationPerSec = Mathf.SmoothStep(0.0f, 0.5f, m_Time/2);
        m_MagnetField.m_Ratio = Mathf.SmoothStep(0.0f, 300, m_Time/2);
        // Activate is called on every step of the ramp, not just once.
        m_MagnetField.Activate();

        if (m_Time > 2)
        {
            m_Time = 0;
            // Once the field is back at full strength the sweep starts; arriving at centre leads
            // to STOP_MAGNET again.
            m_State = State.MOVE_LEFT;
        }
    }
    
    private void StartState()
    {
        Vector3 vect = new Vector3(0, 8, 0) - m_Spaceship.transform.position;
        m_Spaceship.Force = vect;

        if (vect.magnitude <= 0.1f)
        {
            // The deactivation sound plays when the stop begins, at the start of its 2-second
            // ramp.
            m_State = State.STOP_MAGNET;
            SoundManager.PlaySound("Sounds/magneticDeactivation", 1.0f);
        }
    }
    private void MoveRightState()
    {
        Vector3 vect = new Vector3(-5, 8, 0) - m_Spaceship.transform.position;
        m_Spaceship.Force = vect;

        if (vect.magnitude <= 0.1f)
        {
            m_State = State.MOVE_CENTER;
        }
    }
    private void MoveLeftState()
    {
        Vector3 vect = new Vector3(5, 8, 0) - m_Spaceship.transform.position;
        m_Spaceship.Force = vect;

        if (vect.magnitude <= 0.1f)
        {
            m_State = State.MOVE_RIGHT;
        }
    }
}
