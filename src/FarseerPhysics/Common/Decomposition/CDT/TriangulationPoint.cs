/*
 * A point of a constrained Delaunay triangulation; named by Triangulatable, no member is used.
 */
namespace FarseerPhysics.Common.Decomposition.CDT
{
    class TriangulationPoint
    {
    }
}
