/*
 * Drives a boss that enters from (0, 20, 0) and then loops between three points at height 8. It
 * goes to centre, then x = 5, then x = -5, and back to centre. Each physics step it sets the
 * ship's Force to the offset toward the current target.
 */
using UnityEngine;

public class Boss_05 : BaseBoss
{
    private enum State
    {
        START,//move to top
        MOVE_RIGHT, //move to right
        MOVE_LEFT, //move to left
        MOVE_CENTER, //move to center
    };
    private State m_State;

    protected override void Init()
    {
        base.Init();

        transform.position = new Vector3(0.0f, 20, 0.0f);
        m_Spaceship = GetComponent<Spaceship>();

        m_State = State.START;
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
            // MOVE_CENTER reuses StartState, so the boss returns to (0, 8) and the loop starts
            // again at MOVE_LEFT.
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
    }

    private void StartState()
    {
        Vector3 vect = new Vector3(0, 8, 0) - m_Spaceship.transform.position;
        // The force equals the remaining offset, so the pull weakens near the target; the state
        // advances within 0.1 units.
        m_Spaceship.Force = vect;

        if (vect.magnitude <= 0.1f)
        {
            m_State = State.MOVE_LEFT;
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
