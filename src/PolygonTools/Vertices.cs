/*
 * A closed polygon outline as a list of points. The area is given without sign, so either winding
 * works; the centroid is the polygon's centre of area.
 */
using UnityEngine;
using System.Collections.Generic;

namespace PolygonTools
{
    public class Vertices : List<Vector2>
    {
        public Vertices()
        {
        }

        public Vertices(int capacity) : base(capacity)
        {
        }

        public Vertices(IEnumerable<Vector2> vertices) : base(vertices)
        {
        }

        public float GetArea()
        {
            return Mathf.Abs(GetDoubleSignedArea()) / 2f;
        }

        public Vector2 GetCentroid()
        {
            Vector2 sum = Vector2.zero;
            for (int i = 0; i < Count; i++)
            {
                Vector2 a = this[i];
                Vector2 b = this[(i + 1) % Count];
                sum += (a + b) * (a.x * b.y - a.y * b.x);
            }
            return sum / (3f * GetDoubleSignedArea());
        }

        private float GetDoubleSignedArea()
        {
            float area = 0;
            for (int i = 0; i < Count; i++)
            {
                Vector2 a = this[i];
                Vector2 b = this[(i + 1) % Count];
                area += a.x * b.y - a.y * b.x;
            }
            return area;
        }
    }
}
