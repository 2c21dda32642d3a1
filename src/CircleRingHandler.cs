/*
 * Holds the ring's horizontal position as a 0 to 1 fraction and maps it to a local x between -1.9
 * and 1.9.
 */
using UnityEngine;

public class CircleRingHandler : MonoBehaviour {

	[SerializeField]
	private CirclePoolable circle;

    public CirclePoolable Circle
    {
        get { return circle; }
    }

	public float PosT
	{
		get { return posT; }
	}

	public float SetPosT(float value)
	{
		float maxPosX = 1.9f;
        posT = value;

        var pos = transform.localPosition;
        // For example, a posT of 0.5 gives x 0, and 0.75 gives 0.95.
        pos.x = Mathf.Lerp(-maxPosX, maxPosX, posT);
        transform.localPosition = pos;

		return pos.x;
	}

	private float posT = 0.5f;

}
