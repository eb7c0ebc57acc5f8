/*
 * Escort behaviour: the ship circles m_TargetSpaceship at m_RadiusProtection, counter-clockwise
 * when m_IsGoLeft, and flees once the target is gone.
 */
using UnityEngine;

public class ProtectShip : MonoBehaviour
{
    public Transform m_TargetSpaceship;
    public float m_RadiusProtection = 6f;
    public bool m_IsGoLeft;
    public float m_AngularSpeed = 1f;

    private Spaceship m_Spaceship;
    private float m_Angle;

    private void Awake()
    {
        m_Spaceship = GetComponent<Spaceship>();
    }

    private void Start()
    {
        if (m_TargetSpaceship)
        {
            // The starting angle comes from where the ship already stands relative to its target,
            // so circling begins from that spot instead of a fixed point.
            Vector3 offset = transform.position - m_TargetSpaceship.position;
            m_Angle = Mathf.Atan2(offset.y, offset.x);
        }
    }

    private void FixedUpdate()
    {
        if (!m_TargetSpaceship)
        {
            // Unless the ship has a SlowerShip, FleeBattleField's Awake disables this component
            // along with the guns and steering.
            gameObject.AddComponent<FleeBattleField>();
            return;
        }

        m_Angle += (m_IsGoLeft ? 1 : -1) * m_AngularSpeed * Time.fixedDeltaTime;
        // The aim point moves m_AngularSpeed radians per second around the target; Force pulls
        // toward it, and Spaceship caps each step to its speed.
        Vector3 point = m_TargetSpaceship.position + new Vector3(Mathf.Cos(m_Angle), Mathf.Sin(m_Angle), 0) * m_RadiusProtection;
        m_Spaceship.Force = point - transform.position;
    }
}
