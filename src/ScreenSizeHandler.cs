/*
 * On start, if the canvas is taller than 1334 units, insets this rect at top and bottom by half
 * the extra height, so 1634 gives 150 at each end; the horizontal offsets are set to 0.
 */
using UnityEngine;
using GarnoNo;

#pragma warning disable 0649
public class ScreenSizeHandler : RGMonoBehaviour
{
    [SerializeField]
    private RectTransform mainCanvas;

    private void Start()
    {
        Vector2 size = mainCanvas.sizeDelta;
        if (size.y > 1334.0f)
        {
            float diff = size.y - 1334.0f;
            rectTransform.offsetMax = new Vector2(0, -diff * 0.5f);
            rectTransform.offsetMin = new Vector2(0, diff * 0.5f);
        }
    }
}
