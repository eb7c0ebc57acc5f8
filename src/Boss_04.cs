/*
 * Drives a laser boss through a fixed cycle. It flies to (0, 8), turns through 225, 135 and 180
 * degrees, charges for 2 seconds, then sweeps to x = 5 and x = -5 and back to centre while its
 * laser guns fire. Reaching centre turns the lasers off and starts the cycle again. FixUpdate
 * sends each physics step to the handler for the current state. m_Time is shared by Init and
 * PrepareLasersState and holds -1 whenever no charge is running. The big guns and the laser guns
 * take turns: StopLasers enables the big guns, and the charge step stops them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Boss_04 : BaseBoss
{
    private enum State
    {
        START,//move to top
        ROTATE_LEFT, //rotate 180
        ROTATE_RIGHT, //rotate 0
        ROTATE_CENTER, //rotate 90
        PREPARE_LASER, //stop move and charge lasers
        MOVE_RIGHT, //move from left to center
        MOVE_LEFT, //move center to left
        MOVE_CENTER, //move left to center
        MOVE_FRONT, //move to bottom
        MOVE_BACK,  //move from bottom to top
    };
    private State m_State;

    private float m_Time;

    /// <summary>
    /// Laser guns stay blocked from Init until FireLasers allows them.
    /// </summary>
    public List<Gun> m_LaserGuns = new List<Gun>();
    public List<Gun> m_SmallGuns = new List<Gun>();
    public List<Gun> m_BigGuns = new List<Gun>();

    private AudioSource m_audio;

    /// <summary>
    /// Charge effects, one per laser gun, attached to that gun's first bullet anchor and hidden
    /// until a charge starts.
    /// </summary>
    private List<GameObject> m_PrepareLasers = new List<GameObject>();

    /// <summary>
    /// Turn rate in degrees per second, used by the three rotation states.
    /// </summary>
    public float m_MaxAngle = 10;

    protected override void Init()
    {
        base.Init();

        transform.position = new Vector3(0.0f, 20, 0.0f);
        m_Spaceship = GetComponent<Spaceship>();

        m_State = State.START;

        foreach (Gun gun in m_LaserGuns)
        {
            gun.m_IsAllowToShoot = false;
        }

        GameObject laser = Resources.Load<GameObject>("Prefabs/Impacts/LaserImpact");
        foreach (Gun gun in m_LaserGuns)
        {
            GameObject laserImpact = Instantiate(laser) as GameObject;
            laserImpact.GetComponent<ParticleSystem>().startColor = Color.red;
            laserImpact.transform.parent = gun.m_AnchorsBullet[0].transform;
            laserImpact.transform.localPosition = Vector3.zero;
            laserImpact.SetActive(false);
            m_PrepareLasers.Add(laserImpact);
        }

        // -1 tells PrepareLasersState to run its one-time setup the first time it is entered.
        m_Time = -1;
    }

    protected override void Destroy()
    {
        base.Destroy();

        // Stops the looping laser sound if the boss is removed while firing.
        if (m_audio)
        {
            m_audio.Stop();
            Object.Destroy(m_audio.gameObject);
        }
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
        else if (m_State == State.ROTATE_CENTER)
        {
            RotateCenterState(); //rotate to 90
        }
        else if (m_State == State.ROTATE_RIGHT)
        {
            RotateRightState(); //rotate to 0
        }
        else if (m_State == State.ROTATE_LEFT)
        {
            RotateLeftState(); //rotate to 180
        }
        else if (m_State == State.PREPARE_LASER)
        {
            PrepareLasersState();
        }
        else if (m_State == State.MOVE_FRONT)
        {
            MoveFrontState(); //move to bottom
        }
        else if (m_State == State.MOVE_BACK)
        {
            MoveBackState(); //move back to top
        }
    }

    private void MoveBackState()
    {
        Vector3 vect = new Vector3(0, 8, 0) - m_Spaceship.transform.position;
        m_Spaceship.Force = vect;

        if (vect.magnitude <= 0.1f)
        {
            // On arrival this skips ROTATE_LEFT and starts at the 135-degree turn.
            m_State = State.ROTATE_RIGHT;
            StopLasers();
        }
    }

    private void MoveFrontState()
    {
        Vector3 vect = new Vector3(0, 0, 0) - m_Spaceship.transform.position;
        m_Spaceship.Force = vect;

        if (vect.magnitude <= 0.1f)
        {
            m_State = State.MOVE_BACK;
            StopLasers();
        }
    }

    private void FireLasers()
    {
        // Keeps the looping sound source so StopLasers and Destroy can stop it later.
        m_audio = SoundManager.PlaySoundManipulable("Sounds/laser", 2.0f, true);

        foreach (Gun gun in m_LaserGuns)
        {
            gun.m_IsAllowToShoot = true;
        }
    }

    private void StopLasers()
    {
        if (m_audio)
        {
            m_audio.Stop();
            Object.Destroy(m_audio.gameObject);
        }

        foreach (Gun gun in m_LaserGuns)
        {
            gun.StopShoot();
        }

        // Big guns are re-enabled whenever the lasers stop.
        foreach (Gun gun in m_BigGuns)
        {
            gun.m_IsAllowToShoot = true;
        }
    }

    private void PrepareLasersState()
    {
        // First step of a charge: stops the big guns, shows the charge effects and plays the
        // charge sound once.
        if (m_Time < 0)
        {
            foreach (Gun gun in m_BigGuns)
            {
                gun.StopShoot();
            }

            foreach (GameObject laser in m_PrepareLasers)
            {
                laser.SetActive(true);
            }

            m_Time = 0;

            SoundManager.PlaySound("Sounds/laserCharge", 3.0f);
        }

        m_Time += Time.fixedDeltaTime;
        // After 2 seconds the effects are hidden, the lasers start, and the sweep begins with
        // MOVE_LEFT. Resetting m_Time to -1 arms the setup for the next charge.
        if (m_Time >= 2.0f)
        {
            m_State = State.MOVE_LEFT;

            foreach (GameObject laser in m_PrepareLasers)
            {
                laser.SetActive(false);
            }

            FireLasers();

            m_Time = -1;
        }
    }

    private void RotateLeftState()
    {
        Quaternion from = m_Spaceship.transform.rotation;
        Quaternion to = Quaternion.Euler(new Vector3(0.0f, 0.0f, 225.0f));

        // alpha is this step's turn as a fraction of the remaining angle. With 10 degrees per
        // second and a 0.02-second step, the turn is 0.2 degrees, so 45 degrees left gives about
        // 0.0044. Once 0.2 degrees or less remain, alpha reaches 1 and the rotation lands on the
        // target.
        float alpha = (m_MaxAngle * Time.fixedDeltaTime) / Quaternion.Angle(from, to);
        alpha = Mathf.Clamp(alpha, 0.0f, 1.0f);

        Quaternion rotate = Quaternion.Slerp(from, to, alpha);
        m_Spaceship.transform.rotation = rotate;

        if (alpha >= 1.0f)
        {
            m_State = State.ROTATE_RIGHT;
        }
    }

    private void RotateRightState()
    {
        Quaternion from = m_Spaceship.transform.rotation;
        Quaternion to = Quaternion.Euler(new Vector3(0.0f, 0.0f, 135));

        // Not clamped here, but Quaternion.Slerp clamps t to 0..1, so any alpha of 1 or more lands
        // exactly on 135 degrees.
        float alpha = (m_MaxAngle * Time.fixedDeltaTime) / Quaternion.Angle(from, to);

        Quaternion rotate = Quaternion.Slerp(from, to, alpha);
        m_Spaceship.transform.rotation = rotate;

        if (alpha >= 1.0f)
        {
            m_State = State.ROTATE_CENTER;
        }
    }
    private void RotateCenterState()
    {
        Quaternion from = m_Spaceship.transform.rotation;
        // This 180-degree turn is the last before the charge starts.
        Quaternion to = Quaternion.Euler(new Vector3(0.0f, 0.0f, 180));

        float alpha = (m_MaxAngle * Time.fixedDeltaTime) / Quaternion.Angle(from, to);

        Quaternion rotate = Quaternion.Slerp(from, to, alpha);
        m_Spaceship.transform.rotation = rotate;

        if (alpha >= 1.0f)
        {
            m_State = State.PREPARE_LASER;
        }
    }
    private void StartState()
    {
        Vector3 vect = new Vector3(0, 8, 0) - m_Spaceship.transform.position;
        m_Spaceship.Force = vect;

        if (vect.magnitude <= 0.1f)
        {
            // StopLasers runs on every arrival at centre, which turns the sweep's lasers off and
            // enables the big guns again.
            m_State = State.ROTATE_LEFT;
            StopLasers();
        }
    }
    private void MoveRightState()
    {
        Vector3 vect = new Vector3(-5, 8, 0) - m_Spaceship.transform.position;
        m_Spaceship.Force = vect;

        if (vect.magnitude <= 0.1f)
        {
            // Going to MOVE_CENTER sends the boss back through StartState, which starts the
            // rotation cycle again.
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
