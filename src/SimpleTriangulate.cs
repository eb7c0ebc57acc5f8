/*
 * Ear-clipping triangulation of a simple polygon of either winding. Points returns three indices
 * into the point list per triangle; points on a straight edge are skipped, so no triangle is flat.
 */
using UnityEngine;
using System.Collections.Generic;

public static class SimpleTriangulate
{
    private const float k_Epsilon = 1e-6f;

    public static int[] Points(List<Vector2> points)
    {
        List<int> triangles = new List<int>();
        List<int> left = new List<int>();
        // Sums the shoelace cross products. Their sign gives the winding, and multiplying each
        // turn by that sign makes convex corners positive for either winding.
        float area = 0;
        for (int i = 0; i < points.Count; i++)
        {
            left.Add(i);
            area += Cross(points[i], points[(i + 1) % points.Count]);
        }
        float sign = area < 0 ? -1f : 1f;

        while (left.Count > 3)
        {
            bool clipped = false;
            for (int i = 0; i < left.Count && !clipped; i++)
            {
                // a, b and c are consecutive remaining vertices, with b as the candidate ear tip;
                // the modulo wraps around the ends of the list.
                int a = left[(i + left.Count - 1) % left.Count];
                int b = left[i];
                int c = left[(i + 1) % left.Count];
                float turn = Cross(points[b] - points[a], points[c] - points[b]) * sign;
                // A corner that turns the polygon's way and has no remaining point inside or on
                // its triangle is an ear.
                if (turn > k_Epsilon && !HasPointInside(points, left, a, b, c, sign))
                {
                    triangles.Add(a);
                    triangles.Add(b);
                    triangles.Add(c);
                }
                else if (Mathf.Abs(turn) > k_Epsilon)
                {
                    continue;
                }
                // An ear is cut off; a point on a straight line is dropped without a triangle.
                left.RemoveAt(i);
                clipped = true;
            }

            // A full pass found nothing to cut or drop, so the loop stops and the triangles found
            // so far are returned.
            if (!clipped)
            {
                break;
            }
        }

        // The last three points form a triangle only if they are not collinear; a unit square
        // gives (3,0,1), then (1,2,3), six indices in all.
        if (left.Count == 3 && Mathf.Abs(Cross(points[left[1]] - points[left[0]], points[left[2]] - points[left[1]])) > k_Epsilon)
        {
            triangles.AddRange(left);
        }
        return triangles.ToArray();
    }

    private static bool HasPointInside(List<Vector2> points, List<int> left, int a, int b, int c, float sign)
    {
        foreach (int j in left)
        {
            if (j == a || j == b || j == c)
            {
                continue;
            }

            Vector2 p = points[j];
            // The tests use >= 0, so a point lying on an edge also counts as inside and blocks the
            // ear.
            if (Cross(points[b] - points[a], p - points[a]) * sign >= 0 && Cross(points[c] - points[b], p - points[b]) * sign >= 0 && Cross(points[a] - points[c], p - points[c]) * sign >= 0)
            {
                return true;
            }
        }
        return false;
    }

    private static float Cross(Vector2 u, Vector2 v)
    {
        return u.x * v.y - u.y * v.x;
    }
}
