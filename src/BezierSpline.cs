/*
 * A spline of cubic Bezier curves in local space: points 0-3 make the first curve, 3-6 the next,
 * and so on. t runs from 0 to 1 over the whole spline. A looped spline ends on its first point.
 */
using UnityEngine;

public class BezierSpline : MonoBehaviour
{
    public Vector3[] m_Points;
    public bool m_Loop;

    public bool Loop
    {
        get { return m_Loop; }
    }

    public Vector3 GetPoint(float t)
    {
        int i = CurveStart(ref t);
        float u = 1f - t;
        return transform.TransformPoint(u * u * u * m_Points[i] + 3f * u * u * t * m_Points[i + 1] + 3f * u * t * t * m_Points[i + 2] + t * t * t * m_Points[i + 3]);
    }

    public Vector3 GetVelocity(float t)
    {
        int i = CurveStart(ref t);
        float u = 1f - t;
        // Over the whole spline, each curve takes 1/curveCount of t.
        Vector3 derivative = (3f * u * u * (m_Points[i + 1] - m_Points[i]) + 6f * u * t * (m_Points[i + 2] - m_Points[i + 1]) + 3f * t * t * (m_Points[i + 3] - m_Points[i + 2])) * ((m_Points.Length - 1) / 3);
        return transform.TransformPoint(derivative) - transform.position;
    }

    public Vector3 GetDirection(float t)
    {
        return GetVelocity(t).normalized;
    }

    // Index of the first point of the curve holding t, with t made local to that curve.
    private int CurveStart(ref float t)
    {
        int curveCount = (m_Points.Length - 1) / 3;
        if (t >= 1f)
        {
            t = 1f;
            return (curveCount - 1) * 3;
        }

        t = Mathf.Clamp(t, 0f, 1f) * curveCount;
        int i = (int)t;
        t -= i;
        return i * 3;
    }
}
