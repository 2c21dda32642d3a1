/*
 * At start, grows this element's rect height by SizeDifference when Helper.IsIPhoneX is true.
 */
using UnityEngine;
using GarnoNo;

public class IPhoneXUIHandler : RGMonoBehaviour
{
    public float SizeDifference = 70f;

    void Start()
    {
        if (Helper.IsIPhoneX)
        {
            rectTransform.sizeDelta += new Vector2(0, SizeDifference);
        }
    }
}
