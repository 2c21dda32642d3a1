/*
 * A popup that closes itself after the given lifetime.
 */
using GarnoNo;
using GarnoNo.Popup;
using UnityEngine;

public class PopupInputDisabler : PopupBase
{
    public void Init(float lifetime)
    {
        Close(lifetime);
    }
}
