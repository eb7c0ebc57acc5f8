/*
 * Drags an object with the mouse. The offset between the object and the pointer is kept at the
 * object's screen depth, so the object doesn't jump to the cursor. The position is updated once
 * per frame while the left button stays held.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("Scripts/DragTransform")]
public class DragTransform : MonoBehaviour
{
    protected IEnumerator OnMouseDown()
    {
        Vector3 screenPoint = Camera.main.WorldToScreenPoint(transform.position);
        // The grab offset is measured once at press time and added to every later pointer
        // position.
        Vector3 offset = transform.position -
                            Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y,
                                                                        screenPoint.z));

        while (Input.GetMouseButton(0))
        {
            Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
            Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
            this.transform.position = curPosition;
            // Yields to continue the loop on the next frame.
            yield return 1;
        }
    }
}
