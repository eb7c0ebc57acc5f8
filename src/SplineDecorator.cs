/*
 * Creates copies of the item prefabs at evenly spaced spline parameters. It cycles through the
 * items frequency times, optionally turns each copy along the spline direction and parents it to
 * this object.
 */
using UnityEngine;

public class SplineDecorator : MonoBehaviour {

    public BezierSpline spline;

    public int frequency;

    public bool lookForward;

    public Transform[] items;

    private void Awake () {
        if (frequency <= 0 || items == null || items.Length == 0) {
            return;
        }
        // Example: frequency 2 with 3 items gives 6 copies. An open spline uses a step of 1/5, so
        // both ends get an item. A loop uses 1/6, so the last item does not land on the first. A
        // total of 1 uses a step of 1, avoiding 1/0.
        float stepSize = frequency * items.Length;
        if (spline.Loop || stepSize == 1) {
            stepSize = 1f / stepSize;
        }
        else {
            stepSize = 1f / (stepSize - 1);
        }
        
        int placementCount = 0;
        for (int p = 0; p < frequency; p++) {
            int itemCount = 0;
            while (itemCount < items.Length) {
                Transform item = Instantiate(items[itemCount]) as Transform;
                Vector3 position = spline.GetPoint(placementCount * stepSize);
                item.transform.localPosition = position;
                if (lookForward) {
                    item.transform.LookAt(position + spline.GetDirection(placementCount * stepSize));
                }
                item.transform.parent = transform;
                itemCount+= 1;
                placementCount+= 1;
            }
        }
    }
}
