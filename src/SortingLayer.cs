/*
 * Empty marker component whose only effect is requiring a Renderer on its object.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class SortingLayer : MonoBehaviour
{
}
