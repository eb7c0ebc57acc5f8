/*
 * Drives a boss that flies in from above, sweeps sideways at height 8 and keeps spawning pairs of
 * protector ships around itself. Init places it at (0, 20, 0), sets START and spawns the first
 * pair. Each physics step, FixUpdate runs the current state's handler and then the spawn timer.
 * Each movement handler sets Force toward a fixed point and changes state once it is within 0.1
 * units of that point.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Boss_03 : BaseBoss
{

    public Transform m_Anchor1;
    public Transform m_Anchor2;
    private enum State
    {
        START,//move to top
        MOVE_RIGHT, //move to right
        MOVE_LEFT, //move to left
        MOVE_CENTER, //move to center
    };
    private State m_State;
    private float m_Time;
    /// <summary>
    /// Holds the spawned protectors; Generate removes destroyed entries before it tests the cap.
    /// </summary>
    private List<Spaceship> m_protectors = new List<Spaceship>();

    protected override void Init()
    {
        base.Init();

        transform.position = new Vector3(0.0f, 20, 0.0f);
        // Set before Generate runs, because Generate gives this transform to each protector as its
        // target.
        m_Spaceship = GetComponent<Spaceship>();

        m_State = State.START;

        Generate();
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

        // Runs in every state, so protectors keep spawning while the boss moves.
        GenerateSubSpaceship();
    }

    private void StartState()
    {
        // The force is the raw offset, so it shrinks as the boss nears (0, 8); from (0, 20) it
        // starts as (0, -12, 0).
        Vector3 vect = new Vector3(0, 8, 0) - m_Spaceship.transform.position;
        m_Spaceship.Force = vect;

        if (vect.magnitude <= 0.1f)
        {
            m_State = State.MOVE_RIGHT;
        }
    }
    private void MoveRightState()
    {
        // Targets x = -5 and then hands over to MoveLeftState, which targets x = 5, so the two
        // alternate without end.
        Vector3 vect = new Vector3(-5, 8, 0) - m_Spaceship.transform.position;
        m_Spaceship.Force = vect;

        if (vect.magnitude <= 0.1f)
        {
            m_State = State.MOVE_LEFT;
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

    private void GenerateSubSpaceship()
    {
        // Adds fixed-step time, so a pair spawns about every 3 seconds after the previous spawn.
        m_Time += Time.fixedDeltaTime;
        if (m_Time < 3)
        {
            return;
        }

        m_Time = 0;

        Generate();
    }

    private void Generate()
    {
        // Destroyed ships test as false, and i-- keeps the index on the element that shifts into
        // the freed slot.
        for (int i = 0; i < m_protectors.Count; i++)
        {
            if (!m_protectors[i])
            {
                m_protectors.RemoveAt(i--);
            }
        }

        // The cap is tested once, before two ships are added, so 7 alive becomes 9.
        if (m_protectors.Count >= 8)
        {
            return;
        }

        Object simpleSpaceship = Resources.Load<GameObject>("Prefabs/Spaceships/Bosses/Boss_03_SubSpaceship");

        //Left
        GameObject spaceship = Instantiate(simpleSpaceship) as GameObject;
        spaceship.transform.position = m_Anchor1.transform.position;

        ProtectShip proteShipScript = spaceship.GetComponent<ProtectShip>();
        // Each protector gets its own random radius between 5.5 and 7.5 and orbits the boss
        // transform.
        proteShipScript.m_RadiusProtection = Random.Range(5.5f, 7.5f);
        proteShipScript.m_TargetSpaceship = m_Spaceship.transform;
        // Only the ship at the first anchor sets this flag; the second keeps the prefab's value.
        proteShipScript.m_IsGoLeft = true;

        Spaceship spShipScript = spaceship.GetComponent<Spaceship>();
        m_protectors.Add(spShipScript);
        if (BattleField.Instance.m_IsSurvivalMode)
        {
            // Health is multiplied by 20 to the power of the survival level, so level 2 gives 400
            // times, and Life is refilled to the new maximum.
            spShipScript.m_MaxLife *= Mathf.Pow(20, BattleField.Instance.m_SurvivalLvl);
            spShipScript.Life = spShipScript.m_MaxLife;

            GameObject gunObject = Instantiate(Resources.Load<GameObject>("Prefabs/Guns/SimpleGun")) as GameObject;
            SimpleGun gun = gunObject.GetComponent<SimpleGun>();
            if (BattleField.Instance.m_SurvivalLvl > 1)
            {
                // Tree 0 is forced only above level 1 and is capped at 4, so level 6 gives 4.
                gun.m_UpgradeTrees[0].ForceUpgradeLevel(Mathf.Min(BattleField.Instance.m_SurvivalLvl, 4));
            }
            gun.m_UpgradeTrees[1].ForceUpgradeLevel(2);
            gun.enabled = true;

            // Placed at the ship's origin so the gun follows the ship.
            gunObject.transform.parent = spShipScript.transform;
            gunObject.transform.localPosition = Vector3.zero;
        }

        //Right
        spaceship = Instantiate(simpleSpaceship) as GameObject;
        spaceship.transform.position = m_Anchor2.transform.position;

        proteShipScript = spaceship.GetComponent<ProtectShip>();
        proteShipScript.m_RadiusProtection = Random.Range(5.5f, 7.5f);
        proteShipScript.m_TargetSpaceship = m_Spaceship.transform;

        spShipScript = spaceship.GetComponent<Spaceship>();            
        m_protectors.Add(spShipScript);
        if (BattleField.Instance.m_IsSurvivalMode)
        {
            spShipScript.m_MaxLife *= Mathf.Pow(20, BattleField.Instance.m_SurvivalLvl);
            spShipScript.Life = spShipScript.m_MaxLife;

            GameObject gunObject = Instantiate(Resources.Load<GameObject>("Prefabs/Guns/SimpleGun")) as GameObject;
            SimpleGun gun = gunObject.GetComponent<SimpleGun>();
            if (BattleField.Instance.m_SurvivalLvl > 1)
            {
                gun.m_UpgradeTrees[0].ForceUpgradeLevel(Mathf.Min(BattleField.Instance.m_SurvivalLvl, 4));
            }
            gun.m_UpgradeTrees[1].ForceUpgradeLevel(2);
            gun.enabled = true;

            gunObject.transform.parent = spShipScript.transform;
            gunObject.transform.localPosition = Vector3.zero;
        }
    }
    
}
