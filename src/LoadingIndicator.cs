/*
 * Spins image about its forward axis at 600 degrees per second.
 */
using GarnoNo;
using UnityEngine;

public class LoadingIndicator : RGMonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
		image.transform.Rotate(Vector3.forward * 600f * Time.deltaTime);
	}
}
