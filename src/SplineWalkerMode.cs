/// <summary>
/// Chooses what SplineWalker does past progress 1: stop, wrap to 0, or bounce back.
/// </summary>
public enum SplineWalkerMode {
    Once,
    Loop,
    PingPong
}
