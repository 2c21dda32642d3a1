/*
 * Fits the camera to a 9:16 portrait target on start, in edit mode as well. It either letterboxes
 * the viewport or enlarges the orthographic size.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RatioFitter : MonoBehaviour 
{
	public enum AdjustMethod
	{
		Rect,
		Scale
	}
	public AdjustMethod Method;

	void Start () 
	{
		AdjustCamera();
	}

    private void AdjustCamera()
    {
	    switch (Method)
	    {
	        case AdjustMethod.Rect:
	            AdjustCameraRect();
	            break;
	        case AdjustMethod.Scale:
	            AdjustCameraSize();
	            break;
	    }
	}

    private void AdjustCameraSize()
    {
	    var newAspect = 0.5625f;
        const float orthoSize = 5.12f;

	    var currentAspect = (float) Screen.width / Screen.height;
	    // A narrower screen gets a larger size. At an aspect of 0.5, 0.5625*5.12/0.5 gives 5.76,
	    // while wider screens keep 5.12.
	    var newOrtSize = newAspect * orthoSize / currentAspect;

        if (newAspect < currentAspect)
			newOrtSize = orthoSize;
		GetComponent<Camera>().orthographicSize = newOrtSize;
    }

	private void AdjustCameraRect()
	{
	    var newAspect = 0.5625f;

	    var currentAspect = (float) Screen.width / Screen.height;

        var camera = GetComponent<Camera>();
        camera.rect = new Rect(0, 0, 1, 1);

		// Screens wider than the target keep the full viewport.
		if (currentAspect > newAspect)
			return;
		// After the early return this is at most 1. The else branch runs only at exactly the
		// target aspect, where it also yields the full rect.
		var requestedScale = currentAspect / newAspect;

		if (requestedScale < 1f) 
		{
			Rect rect = camera.rect;

			rect.width = 1f;
			rect.height = requestedScale;
			rect.x = 0;
			// At an aspect of 0.5 the scale is about 0.889, which gives a centred band with y
			// about 0.056.
			rect.y = (1f - requestedScale)/2f;

			camera.rect = rect;
		}
		else
		{
			float inverseScale = 1f / requestedScale;
			Rect rect = camera.rect;
			
			rect.width = inverseScale;
			rect.height = 1f;
			rect.x = (1f - inverseScale)/2;
			rect.y = 0;  
			
			camera.rect = rect;
		}		
	}
}
