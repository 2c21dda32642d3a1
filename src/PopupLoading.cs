/*
 * A loading popup whose start and update hooks add nothing.
 */
using GarnoNo;
using GarnoNo.Popup;
using UnityEngine;
using UnityEngine.UI;

public class PopupLoading : PopupBase
{
    #region RGMONOBEHAVIOUR_FUNCTIONS

    private void Start()
    {
    }

    private void Update()
    {
    }
	#endregion
}
