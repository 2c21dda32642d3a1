/*
 * Turns left-mouse input into a floating on-screen joystick read each frame while
 * IsJoystickEnabled is set. A press moves the joystick to the pointer and records StartPosition.
 * While the button is held, the offset from StartPosition gives Horizontal and Vertical inside the
 * unit circle, the head is held within MovementRange, and the base is dragged along once the
 * pointer goes past MovementRange times JoystickFollowRate. On release the raw axes drop to zero
 * while the smoothed axes decay toward zero, and both images are shown only while the stick is
 * held.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GarnoNo {
public class OnScreenJoystick : MonoBehaviour {
    //Enable
    public bool IsJoystickEnabled = true;

    //Joystick Data
    public float MovementRange = 50.0f;
    /// <summary>
    /// Multiple of MovementRange the pointer must pass before the base follows it.
    /// </summary>
    [Range(1f, 5f)]
    public float JoystickFollowRate = 1.5f;

    public Image JoystickHead;

    //Start Position
    public Vector2 StartPosition;
    public bool IsJoystickActive; //Is Mouse clicked?

    //Reduce the chance of bugs
    public Vector2 LastReading = Vector2.zero;
    public bool IsSmoothing;
    public float SmoothingSpeed = 1.0f;

    //Public
    public float HorizontalRaw;
    public float VerticalRaw;
    public float Horizontal;
    public float Vertical;

    RectTransform _rt;
    RectTransform rt {
        get {
            if (_rt == null)
                _rt = GetComponent<RectTransform>();
            return _rt;
        }
    }

    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
		if(IsJoystickEnabled)
            ProcessJoystick();
	}

    void ProcessJoystick() {
        // On the press frame the stick is centred under the pointer, so the head handling below
        // reads a zero offset.
        if (Input.GetMouseButtonDown(0)) {
            IsJoystickActive = true;
            HandleInput();
        }
        
        // On release the last raw reading becomes the start of the decay; Horizontal and Vertical
        // keep their values until smoothing updates them.
        if (!Input.GetMouseButton(0) && IsJoystickActive) {
            IsJoystickActive = false;

            //Smoothing
            IsSmoothing = true;
            LastReading = new Vector2(HorizontalRaw, VerticalRaw);
            VerticalRaw = HorizontalRaw = 0;
        }

        if (IsJoystickActive)
            HandleJoystickHead();
        else
            HandleSmoothing();

        Image jsBG = GetComponent<Image>();

        JoystickHead.enabled = IsJoystickActive;
        jsBG.enabled = IsJoystickActive;
    }

    void HandleSmoothing() {
        if (IsSmoothing) {
            // Example: speed 1 at a delta of 0.016 moves the reading 1.6% toward zero each frame;
            // Lerp clamps its factor to 1.
            LastReading = Vector2.Lerp(LastReading, Vector2.zero, TimeManager.PlayerDeltaTime * SmoothingSpeed);

            // Once both axes drop below 0.01 the reading snaps to exactly zero and smoothing
            // stops.
            if (Mathf.Abs(LastReading.x) < 0.01f && Mathf.Abs(LastReading.y) < 0.01f) {
                IsSmoothing = false;
                LastReading = Vector2.zero;
            }

            Horizontal = LastReading.x;
            Vertical = LastReading.y;
        }
    }

    /// <summary>
    /// Example with range 50 and rate 1.5: a pointer 100 px out is past 75, so the base moves 25 px
    /// toward it, the head sits 50 px out and the output has length 1; at 25 px the output has
    /// length 0.5.
    /// </summary>
    void HandleJoystickHead() {
        float rangeSqr = MovementRange * MovementRange;
        Vector2 local = Input.mousePosition.xy() - StartPosition;
        Vector2 normalised = local.normalized;

        // Squared lengths are compared so the in-range test needs no square root.
        if (local.sqrMagnitude > rangeSqr) {
            if (local.sqrMagnitude > rangeSqr * JoystickFollowRate * JoystickFollowRate) {
                Vector2 diff = normalised * (local.magnitude - MovementRange * JoystickFollowRate);
                rt.position += diff.xy0();
                StartPosition = rt.position;
            }
            
            local = normalised * MovementRange;
        } else {
            normalised *= (local.magnitude / MovementRange);
        }

        Horizontal = normalised.x;
        HorizontalRaw = Horizontal;
        Vertical = normalised.y;
        VerticalRaw = Vertical;

        
        JoystickHead.transform.localPosition = local;
    }

    /// <summary>
    /// StartPosition is set in the same screen coordinates as Input.mousePosition, which the offset
    /// in HandleJoystickHead depends on.
    /// </summary>
    void HandleInput() {
        Vector3 screenTouch = Input.mousePosition;
        
        JoystickHead.transform.position = screenTouch;

        screenTouch.z = 0;
        rt.position = screenTouch;
        StartPosition = screenTouch;
    }
}
}
