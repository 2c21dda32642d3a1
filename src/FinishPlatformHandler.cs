/*
 * Slides the finish platform side to side until the player hits it, and rates a landing point by
 * its distance from the bullseye.
 */
using GarnoNo;
using UnityEngine;

public class FinishPlatformHandler : RGMonoBehaviour
{
    private float timer = 0f;

    [SerializeField]
    private float movementTime = 1f;

    [SerializeField]
    private float movementAmount = 20f;

    [SerializeField]
    private float timeDistortionAmount = 0.1f;

    [SerializeField]
    private Transform platform;

    [SerializeField]
    private Transform bullseye;

    public bool HasPlayerHit { get; set; }

    private float currentMovementTime;

    void Start()
    {
        HasPlayerHit = false;

        currentMovementTime = Random.Range(movementTime - timeDistortionAmount, movementTime + timeDistortionAmount);
        // A random start time keeps platforms out of step with each other.
        timer = Random.Range(0, movementTime);
    }

    void Update()
    {
        timer += TimeManager.DeltaTime;

        if (!HasPlayerHit)
        {
            // PingPong makes lerp rise from 0 to 1 over movementTime seconds and fall back over
            // the same span.
            var lerp = Mathf.PingPong(timer / movementTime, 1f);

            var pos = platform.localPosition;

            pos.x = Ease.EaseInOutSine(-movementAmount, movementAmount, lerp);

            platform.localPosition = pos;
        }
    }

    public float DecidePoint(Vector3 point)
    {
        var distance = (bullseye.position - point).magnitude;
        // Gives 0 at the bullseye and 0.25 at one unit away, clamped to 1 at four units or more.
        return Mathf.InverseLerp(0f, 4f, distance);
    }
}
