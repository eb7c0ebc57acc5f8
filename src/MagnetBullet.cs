/*
 * Homing bullet that, after its first 0.25 s of real time, turns toward the closest spaceship each
 * physics step by at most m_MaxAnglePerSec degrees per second. It keeps its last target when none
 * is found.
 */
using UnityEngine;

public class MagnetBullet : Bullet
{
    public Transform m_Target;
    public float m_MaxAnglePerSec = 90;
    private float m_StartInit;

    protected override void Init()
    {
        base.Init();
        m_StartInit = Time.realtimeSinceStartup;
    }

    protected override void FixUpdate()
    {
        base.FixUpdate();

        // Prevent shoot our spaceship
        if (Time.realtimeSinceStartup - m_StartInit < 0.25f)
            return;

        Spaceship tmpSpaceship = Spaceship.ClosestSpaceship(transform.position, m_IsAllyBullet);

        if (tmpSpaceship != null)
        {
            m_Target = tmpSpaceship.transform;
        }

        if (m_Target != null)
        {
            Quaternion targetRotation = Quaternion.FromToRotation(Vector3.up, m_Target.position - transform.position);
            // This is the fraction of the gap allowed this step: 90°/s at 0.02 s with 45° left
            // gives 0.04, a 1.8° turn.
            float str = (m_MaxAnglePerSec * Time.fixedDeltaTime) / Quaternion.Angle(transform.rotation, targetRotation);
            
            Quaternion newRotation = Quaternion.Slerp ( transform.rotation, targetRotation, str);

            transform.rotation = newRotation;
        }
    }
}
