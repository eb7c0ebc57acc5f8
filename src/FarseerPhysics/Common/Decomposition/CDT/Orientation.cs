/*
 * Three-way result of an orientation test: clockwise, counter-clockwise or collinear.
 */
namespace FarseerPhysics.Common.Decomposition.CDT
{
    enum Orientation
    {
        CW,
        CCW,
        Collinear
    }

}
