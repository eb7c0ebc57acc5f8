/*
 * Wave enemy behaviour: MyInit puts the ship at the start of the BezierSpline named m_SplineName;
 * the ship then follows it at its own speed and leaves at its end.
 */
using UnityEngine;

public class SteeringBehaviors : MonoBehaviour
{
    public string m_SplineName;

    private BezierSpline m_Spline;
    private Spaceship m_Spaceship;
    private float m_Progress;

    public void MyInit()
    {
        m_Spline = GameObject.Find(m_SplineName).GetComponent<BezierSpline>();
        m_Spaceship = GetComponent<Spaceship>();
        m_Progress = 0;
        transform.position = m_Spline.GetPoint(0f);
    }

    private void FixedUpdate()
    {
        // The point ahead moves along the curve at the ship's speed; the ship steers to it.
        m_Progress += m_Spaceship.m_Speed * Time.fixedDeltaTime / Mathf.Max(m_Spline.GetVelocity(m_Progress).magnitude, 0.01f);
        if (m_Progress >= 1f)
        {
            if (!m_Spline.Loop)
            {
                Destroy(gameObject);
                return;
            }
            m_Progress -= 1f;
        }
        m_Spaceship.Force = m_Spline.GetPoint(m_Progress) - transform.position;
    }
}
