using GarnoNo;
using UnityEngine;
using UnityEngine.UI;

public class ScreenSplash : RGMonoBehaviour
{
    public void FadeOut()
    {
    }

    void OnColorUpdate(float val)
    {
        image.color = image.color.ChangeAlpha(val);
    }
}
