/// <summary>
/// Lists the three modes a Bezier control point can take.
/// </summary>
public enum BezierControlPointMode {
    Free,
    Aligned,
    Mirrored
}
