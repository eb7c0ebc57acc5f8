/*
 * Wave enemy behaviour: MyInit puts the ship at the start of the BezierSpline named m_SplineName;
 * the ship then follows it at its own speed and leaves at its end. Without a spline it roams the upper field.
 */
using UnityEngine;

public class SteeringBehaviors : MonoBehaviour
{
    public string m_SplineName;

    private BezierSpline m_Spline;
    private Spaceship m_Spaceship;
    private float m_Progress;
    private Vector3 m_Target;

    public void MyInit()
    {
        m_Spaceship = GetComponent<Spaceship>();
        m_Progress = 0;
        if (string.IsNullOrEmpty(m_SplineName))
        {
            transform.position = m_Target = new Vector3(Random.Range(-5f, 5f), 15f, 0f);
            return;
        }
        m_Spline = GameObject.Find(m_SplineName).GetComponent<BezierSpline>();
        transform.position = m_Spline.GetPoint(0f);
    }

    private void FixedUpdate()
    {
        if (m_Spline == null)
        {
            if ((m_Target - transform.position).magnitude < 0.5f)
            {
                m_Target = new Vector3(Random.Range(-5f, 5f), Random.Range(2f, 9f), 0f);
            }
            m_Spaceship.Force = m_Target - transform.position;
            return;
        }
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
