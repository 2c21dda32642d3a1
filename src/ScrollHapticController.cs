/*
 * Plays a selection haptic while a scroll view moves, once for every sensitivity units of content
 * travel.
 */
using UnityEngine;
using GarnoNo;
using UnityEngine.UI;
using GarnoNo.Haptic;

public class ScrollHapticController : RGMonoBehaviour
{
    [SerializeField]
    private ScrollRect scrollRect;
    [SerializeField]
    private float sensitivity = 10;

    Vector2 lastHapticTriggeredPos;
    private void Start()
    {
        scrollRect.onValueChanged.AddListener(OnScrollValueChanged);
        // The reference point starts at the origin, not at the content's actual starting position.
        lastHapticTriggeredPos = Vector2.zero;
    }    

    void OnScrollValueChanged(Vector2 value)
    {
        // The normalized value passed in is ignored and the distance uses the content's
        // anchoredPosition; with sensitivity 10, a move from (0,0) to (0,-12) fires and moves the
        // reference to (0,-12).
        if(Vector2.Distance(scrollRect.content.anchoredPosition, lastHapticTriggeredPos) > sensitivity)
        {
            RubyHapticManager.Haptic(HapticTypes.Selection);
            lastHapticTriggeredPos = scrollRect.content.anchoredPosition;
        }
    }
}
