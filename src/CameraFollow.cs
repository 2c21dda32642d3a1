/*
 * Moves the camera toward a target transform each frame and changes the field of view for the
 * bonus stage. Start caches the Camera and its starting field of view, which DecreaseFOV returns
 * to, and calls ReklamScript.BannerGoster. IncreaseFOV and DecreaseFOV tween the field of view
 * over one second through tweenFOVCallBack and move the target along its forward axis by opposite
 * offsets, so one call of each cancels out the target move.
 */
using UnityEngine;
using GarnoNo;
public class CameraFollow : RGMonoBehaviour {

    Camera mainCam;

    [SerializeField]
    private float followSpeed;


    [SerializeField]
    private Transform followTarget;

    [SerializeField]
    private float bonusStageFOV;

    [SerializeField]
    private float bonusStageCameraZOffset;

    private float originalFOV;

    void Start()
    {
        mainCam = GetComponent<Camera>();
        originalFOV = mainCam.fieldOfView;
		ReklamScript.BannerGoster ();
    }


	void Update () {
		if (followTarget == null)
        {
            Debug.LogError("No camera follow target is assigned!");
            return;
        }

        // Lerping by deltaTime times followSpeed closes a fraction of the gap each frame; for
        // example, a followSpeed of 5 at 0.02 seconds closes 10%.
        transform.position = Vector3.Lerp(transform.position, followTarget.position, TimeManager.DeltaTime * followSpeed);
        transform.rotation = Quaternion.Slerp(transform.rotation, followTarget.rotation, TimeManager.DeltaTime * followSpeed);



	}

    public void IncreaseFOV()
    {
        // iTween calls tweenFOVCallBack by name on this object every update, starting from the
        // current field of view rather than the original one.
        iTween.ValueTo(gameObject, iTween.Hash("from", mainCam.fieldOfView, "to", bonusStageFOV, "time", 1f, "onupdatetarget", gameObject, "onupdate", "tweenFOVCallBack", "easetype", iTween.EaseType.easeOutQuad));

        followTarget.Translate(Vector3.forward * bonusStageCameraZOffset);
    }

    public void DecreaseFOV()
    {
        iTween.ValueTo
            (
                gameObject, 
                iTween.Hash(
                "from", mainCam.fieldOfView, 
                "to", originalFOV, 
                "time", 1f, 
                "onupdatetarget", gameObject, 
                "onupdate", "tweenFOVCallBack", 
                "easetype", iTween.EaseType.easeOutQuad)
            );

        followTarget.Translate(Vector3.forward * -bonusStageCameraZOffset);
    }

    void tweenFOVCallBack(float newValue)
    {
        mainCam.fieldOfView = newValue;
    }
}
