/*
 * Contract for a shape that can be triangulated. It exposes its points, its result triangles and
 * its mode, prepares a triangulation context, and adds or clears triangles.
 */
using System.Collections.Generic;
using FarseerPhysics.Common.Decomposition.CDT.Delaunay;

namespace FarseerPhysics.Common.Decomposition.CDT
{
    interface Triangulatable 
    {
        IList<TriangulationPoint> Points { get; }

        IList<DelaunayTriangle> Triangles { get; }

        TriangulationMode TriangulationMode { get; }

        void PrepareTriangulation(TriangulationContext tcx);

        void AddTriangle(DelaunayTriangle t);

        void AddTriangles(IEnumerable<DelaunayTriangle> list);

        void ClearTriangles();
    }
}
