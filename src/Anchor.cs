/*
 * Marks a ship's gun slot and whether it still takes a gun.
 */
using UnityEngine;

public class Anchor : MonoBehaviour
{
    public bool m_IsAvailable = true;
}
