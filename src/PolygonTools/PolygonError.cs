/*
 * Reasons a polygon can fail validation, with NoError as the zero value.
 */
namespace PolygonTools
{
    public enum PolygonError
    {
        NoError,
        InvalidAmountOfVertices,
        NotSimple,
        NotCounterClockWise,
        NotConvex,
        AreaTooSmall,
        SideTooSmall,
    }
}
