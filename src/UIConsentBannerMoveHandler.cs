/*
 * Moves this element 75 units down from its starting anchored position while the consent manager
 * lacks full consent, rechecking on each consent notification.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIConsentBannerMoveHandler : GarnoNo.RGMonoBehaviour
{
    private Vector2 initialPosition;
    private void Start()
    {
        // Captured once, so repeated checks offset from the original spot instead of accumulating.
        initialPosition = rectTransform.anchoredPosition;
        GarnoNo.CustomConsentDialogManager.Instance.ConsentCheckListener += ConsentCheck;
        // Applies the current state without waiting for a notification.
        ConsentCheck();
    }

    private void ConsentCheck()
    {
        if (!GarnoNo.CustomConsentDialogManager.Instance.FullConsent)
        {
            rectTransform.anchoredPosition = initialPosition + Vector2.down * 75f;
        }
        else
        {
            rectTransform.anchoredPosition = initialPosition;
        }
    }

    private void OnDestroy()
    {
        if (GarnoNo.CustomConsentDialogManager.Instance != null)
            GarnoNo.CustomConsentDialogManager.Instance.ConsentCheckListener -= ConsentCheck;
    }
}
