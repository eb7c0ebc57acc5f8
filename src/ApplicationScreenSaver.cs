/*
 * Sets the screen to sleep after 120 seconds without input when the scene starts.
 */
using UnityEngine;

public class ApplicationScreenSaver : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        Screen.sleepTimeout = 120;
    }
}
