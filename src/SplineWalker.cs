/*
 * Moves this object along the spline, taking duration seconds per pass. It stops at the end, wraps
 * or bounces depending on mode, and optionally faces the spline direction.
 */
using UnityEngine;

public class SplineWalker : MonoBehaviour {
    public BezierSpline spline;

    public float duration;

    public bool lookForward;

    public SplineWalkerMode mode;

    private float progress;
    private bool goingForward = true;

    private void Update () {
        if (goingForward) {
            // Example: a duration of 4 at 60 fps adds about 0.0042 per frame.
            progress += Time.deltaTime / duration;
            if (progress > 1f) {
                if (mode == SplineWalkerMode.Once) {
                    progress = 1f;
                }
                else if (mode == SplineWalkerMode.Loop) {
                    progress -= 1f;
                }
                else {
                    // PingPong reflects the overshoot: 1.02 becomes 0.98, and the walker heads
                    // back until it bounces at 0.
                    progress = 2f - progress;
                    goingForward = false;
                }
            }
        }
        else {
            progress -= Time.deltaTime / duration;
            if (progress < 0f) {
                progress = -progress;
                goingForward = true;
            }
        }
        Vector3 position = spline.GetPoint(progress);
        transform.localPosition = position;
        if (lookForward) {
            transform.LookAt(position + spline.GetDirection(progress));
        }
    }
}
