/*
 * Keeps the last Area to wake in a static Instance.
 */
using UnityEngine;

public class Area : MonoBehaviour
{
    public static Area Instance;

    void Awake()
    {
        Instance = this;
    }
}
