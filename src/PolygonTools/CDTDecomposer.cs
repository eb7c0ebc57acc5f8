/*
 * Splits a simple polygon of either winding into convex parts that cover it exactly: the triangles
 * of SimpleTriangulate.
 */
using UnityEngine;
using System.Collections.Generic;

namespace PolygonTools
{
    public static class CDTDecomposer
    {
        public static List<Vertices> ConvexPartition(Vertices vertices)
        {
            int[] triangles = SimpleTriangulate.Points(vertices);
            List<Vertices> parts = new List<Vertices>();
            for (int i = 0; i < triangles.Length; i += 3)
            {
                parts.Add(new Vertices(new Vector2[] { vertices[triangles[i]], vertices[triangles[i + 1]], vertices[triangles[i + 2]] }));
            }
            return parts;
        }
    }
}
