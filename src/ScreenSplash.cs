/*
 * Fades the splash image out when FadeOut is called.
 */
using GarnoNo;
using UnityEngine;
using UnityEngine.UI;

public class ScreenSplash : RGMonoBehaviour
{
    public void FadeOut()
    {
        // Tweens alpha from its current value to 0 over one second after a one-second delay, and
        // iTween calls OnColorUpdate by name at each step.
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", image.color.a,
            "to", 0f,
            "time", 1f,
            "delay", 1f,
            "onupdate", "OnColorUpdate"));
    }

    void OnColorUpdate(float val)
    {
        image.color = image.color.ChangeAlpha(val);
    }
}
