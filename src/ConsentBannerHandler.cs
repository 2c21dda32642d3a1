/*
 * Shows the consent banner only while CustomConsentDialogManager reports no full consent. It
 * checks at Start and again whenever the manager raises ConsentCheckListener, and tapping the
 * banner opens the consent dialog.
 */
using GarnoNo;
using UnityEngine;

public class ConsentBannerHandler : RGMonoBehaviour
{
    private CanvasGroup _canvasGroup;

    private CanvasGroup canvasGroup
    {
        get { return _canvasGroup ?? (_canvasGroup = GetComponent<CanvasGroup>()); }
    }

    private void Start()
    {
        var consentManager = CustomConsentDialogManager.Instance;
        consentManager.ConsentCheckListener += ConsentCheck;
        ConsentCheck();
    }

    private void ConsentCheck()
    {
        // The subscription made in Start stays in place, so this can show the banner again later
        // after it has been hidden.
        gameObject.SetActive(!CustomConsentDialogManager.Instance.FullConsent);
        canvasGroup.alpha = !CustomConsentDialogManager.Instance.FullConsent ? 1f : 0f;
    }

    public void OnBannerTap()
    {
        CustomConsentDialogManager.Instance.ShowConsentDialog();
    }
}
