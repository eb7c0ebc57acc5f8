/*
 * Drives a boss that sweeps at height 8, then turns, climbs off screen and crosses the screen
 * sideways from a random side. START and MOVE_CENTER both go to (0, 8); after START the boss
 * sweeps to x = 5 and x = -5, and after MOVE_CENTER it turns to 0 degrees and climbs to (0, 20).
 * It then reappears at x = -23 or 23 and travels across, and finally drops back in from (0, 25).
 * Separately, once Life falls below 1000, FixUpdate runs a one-time animation that opens the doors
 * and slides the guns back before enabling them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Boss_07 : BaseBoss
{
    private enum State
    {
        START,//move to top
        MOVE_RIGHT, //move to right
        MOVE_LEFT, //move to left
        MOVE_CENTER, //move to center
        ROTATE_180,
        DISEPEAR,
        TRAVEL_FROM_LEFT,
        TRAVEL_FROM_RIGHT,
    };
    private State m_State;

    private float m_Time;
    public List<Gun> m_PopGuns = new List<Gun>();
    public List<Transform> m_Doors = new List<Transform>();

    /// <summary>
    /// Per-gun local x values, in the same order as m_PopGuns: the prefab position and the
    /// outward-shifted position.
    /// </summary>
    private List<float> m_StartPosGuns = new List<float>();
    private List<float> m_EndPosGuns = new List<float>();

    /// <summary>
    /// Per-door local y values, in the same order as m_Doors; the door is not moved at Init, only
    /// the target is stored.
    /// </summary>
    private List<float> m_StartPosDoors = new List<float>();
    private List<float> m_EndPosDoors = new List<float>();

    public float m_MaxAngle = 10;

    protected override void Init()
    {
        base.Init();

        transform.position = new Vector3(0.0f, 20, 0.0f);
        m_Spaceship = GetComponent<Spaceship>();

        m_State = State.START;

        // -1 starts the reveal timer one second early and lets the sound play on its first step.
        m_Time = -1;

        foreach (Gun gun in m_PopGuns)
        {
            m_StartPosGuns.Add(gun.transform.localPosition.x);

            Vector3 tmp = gun.transform.localPosition;
            // Guns are pushed 0.45 outward, with the direction taken from the sign of their world
            // x, and start disabled until the reveal finishes.
            tmp.x += (gun.transform.position.x<0.0f?-1:1)*0.45f;

            gun.transform.localPosition = tmp;
            m_EndPosGuns.Add(gun.transform.localPosition.x);

            gun.enabled = false;
        }
        foreach (Transform door in m_Doors)
        {
            m_StartPosDoors.Add(door.transform.localPosition.y);

            Vector3 tmp = door.transform.localPosition;
            tmp.y += (door.transform.position.x<0.0f?-1:1)*0.45f;
            m_EndPosDoors.Add(tmp.y);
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
        else if (m_State == State.DISEPEAR)
        {
            DisepearState();
        }
        else if (m_State == State.TRAVEL_FROM_LEFT)
        {
            TravelFromLeftState();
        }
        else if (m_State == State.TRAVEL_FROM_RIGHT)
        {
            TravelFromRightState();
        }
        else if (m_State == State.ROTATE_180)
        {
            Rotate180State();
        }

        // The reveal runs while m_Time <= 1. From -1 to 0, SmoothStep clamps t to 0 and nothing
        // moves. From 0 to 1 the doors move to their end y and the guns slide back to their start
        // x.
        if (m_Spaceship.Life < 1000 && m_Time <= 1)
        {
            if(m_Time == -1)
            {
                SoundManager.PlaySound("Sounds/motorRotation", 0.5f);
            }

            m_Time += Time.fixedDeltaTime;

            int index = 0;

            foreach (Transform door in m_Doors)
            {
                Vector3 tmp = door.transform.localPosition;
                tmp.y = Mathf.SmoothStep(m_StartPosDoors[index], m_EndPosDoors[index], m_Time);
                door.transform.localPosition = tmp;
                index++;
            }

            index = 0;
            foreach (Gun gun in m_PopGuns)
            {
                Vector3 tmp = gun.transform.localPosition;
                tmp.x = Mathf.SmoothStep(m_EndPosGuns[index], m_StartPosGuns[index], m_Time);
                gun.transform.localPosition = tmp;
                index++;
            }

            // The guns are enabled on the last step of the reveal; after that m_Time is above 1
            // and this block no longer runs.
            if(m_Time >= 1)
            {
                foreach (Gun gun in m_PopGuns)
                {
                    gun.enabled = true;
                }
            }
        }
    }

    private void Rotate180State()
    {
        Quaternion from = m_Spaceship.transform.rotation;
        Quaternion to = Quaternion.Euler(new Vector3(0.0f, 0.0f,0 ));

        // alpha is this step's turn as a fraction of the remaining angle; Slerp clamps it, and the
        // state changes once it reaches 1.
        float alpha = (m_MaxAngle * Time.fixedDeltaTime) / Quaternion.Angle(from, to);

        Quaternion rotate = Quaternion.Slerp(from, to, alpha);
        m_Spaceship.transform.rotation = rotate;

        if (alpha >= 1.0f)
        {
            m_State = State.DISEPEAR;
        }
    }

    private void TravelFromLeftState()
    {
        Vector3 vect = new Vector3(20, 8, 0) - m_Spaceship.transform.position;
        m_Spaceship.Force = vect;

        if (vect.magnitude <= 0.1f)
        {
            m_State = State.START;
            // When it arrives off screen, the boss is moved to (0, 25) and faces 180 degrees, so
            // START pulls it back down to (0, 8).
            m_Spaceship.transform.rotation = Quaternion.Euler(0,0,180);
            m_Spaceship.transform.position = new Vector3(0,25,0);
        }
    }
    private void TravelFromRightState()
    {
        Vector3 vect = new Vector3(-20, 8, 0) - m_Spaceship.transform.position;
        m_Spaceship.Force = vect;

        if (vect.magnitude <= 0.1f)
        {
            m_State = State.START;
            m_Spaceship.transform.rotation = Quaternion.Euler(0,0,180);
            m_Spaceship.transform.position = new Vector3(0,25,0);
        }
    }

    private void DisepearState()
    {
        Vector3 vect = new Vector3(0, 20, 0) - m_Spaceship.transform.position;
        m_Spaceship.Force = vect;

        if (vect.magnitude <= 0.1f)
        {
            // A random value picks the side, each with a 50% chance, and the boss is teleported
            // there facing its direction of travel.
            if(Random.value < 0.5f)
            {
                m_State = State.TRAVEL_FROM_LEFT;
                m_Spaceship.transform.rotation = Quaternion.Euler(0,0,-90);
                m_Spaceship.transform.position = new Vector3(-23,8,0);
            }   
            else 
            {
                m_State = State.TRAVEL_FROM_RIGHT;
                m_Spaceship.transform.rotation = Quaternion.Euler(0,0,90);
                m_Spaceship.transform.position = new Vector3(23,8,0);
            }
        }
    }


    private void StartState()
    {
        Vector3 vect = new Vector3(0, 8, 0) - m_Spaceship.transform.position;
        m_Spaceship.Force = vect;

        if (vect.magnitude <= 0.1f)
        {
            // The shared handler chooses by how it was entered: START begins the sweep, and
            // MOVE_CENTER leads to the turn and the exit.
            if(m_State == State.START)
            {
                m_State = State.MOVE_LEFT;   
            }            
            else
            {
                m_State = State.ROTATE_180;
            }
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
