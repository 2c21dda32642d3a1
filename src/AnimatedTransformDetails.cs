/*
 * Serializable pairing of a Transform with a float Delay, editable in the Unity inspector.
 */
using UnityEngine;

[System.Serializable]
public class AnimatedTransformDetails
{
	public Transform Transform;
	public float Delay;
}
