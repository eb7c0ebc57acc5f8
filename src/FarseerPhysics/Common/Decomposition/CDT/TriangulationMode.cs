/*
 * Triangulation modes with explicit values 0, 1 and 2.
 */
namespace FarseerPhysics.Common.Decomposition.CDT
{
    enum TriangulationMode
    {
        Unconstrained = 0,
        Constrained = 1,
        Polygon = 2
    }
}
