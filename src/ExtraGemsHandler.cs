/*
 * Grants 100 gems for a rewarded ad and plays a collect animation. The ad request passes
 * OnVideoRewarded as its callback, which goes straight to GiveReward. The close-event path instead
 * checks the watched flag: it gives the reward at once, or waits up to two seconds for the flag
 * behind a loading popup. GiveReward adds the currency and starts a coroutine that shrinks the gem
 * badge and floats a +100 label upward while it fades.
 */
using System.Collections;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using GarnoNo;
using GarnoNo.Popup;
using UnityEngine;

public class ExtraGemsHandler : RGMonoBehaviour
{
    /// <summary>
    /// Set by the reward event and read on close and by AdChecker.
    /// </summary>
    private bool watched = false;
    private bool hasListenersAttached = false;

    [SerializeField]
    private GameObject extraGemsVisual;

    [SerializeField]
    private GameObject plusHundredVisual;

    [SerializeField]
    private ParticleSystem rubyParticles;

    [SerializeField]
    private ParticleSystem rubySparkles;

    [SerializeField]
    private PopupLoading loadingPopupTemplate = null;
    private PopupLoading loadingPopup = null;

    public void ExtremeGemsCek()
    {
        Debug.Log("Show Rewarded---->");
        ReklamScript.RewardedReklamGoster(new ReklamScript.RewardedVideoOdul(OnVideoRewarded));
    }

    public void OnExtraGemsButtonPressed()
    {
    }

    public void OnVideoRewarded(Reward odul)
    {
        GiveReward();       
    }

    #region Add Events
    void OnRewardedVideoReceivedRewardEvent(string adUnitId, string label, float amount)
    {
        watched = true;
    }

    void OnRewardedVideoClosedEvent(string adUnitId)
    {
        if (watched)
        {
            GiveReward();
            return;
        }

        ShowLoadingPopup();

        StartCoroutine(AdChecker());
    }

    /// <summary>
    /// Polls once a frame for up to two seconds, and the reward is given only if the flag was set
    /// within that window.
    /// </summary>
    IEnumerator AdChecker()
    {
        var timer = 0f;

        while (timer < 2f)
        {
            timer += TimeManager.DeltaTime;
            if (watched)
                break;

            yield return null;
        }

        HideLoadingPopup();

        if (watched)
        {
            GiveReward();
        }
    }
    #endregion

    #region Remove Events
    void OnDisable()
    {
        RemoveEvents();
    }
    #endregion

    void RemoveEvents()
    {
        if (!hasListenersAttached)
        {
            return;
        }

        Debug.Log("EVENTS REMOVED");
        hasListenersAttached = false;
    }

    public void GiveReward()
    {
        RemoveEvents();

        SJUserDataManager.Instance.Currency += 100;
        StartCoroutine(PlayCollectGemsAnimation());
    }

    IEnumerator PlayCollectGemsAnimation()
    {
        rubyParticles.Play();
        rubySparkles.Stop();

        SoundManager.PlaySound(AudioTypes.RubyGained);

        iTween.ScaleTo(extraGemsVisual, iTween.Hash(
            "scale", Vector3.zero,
            "time", 0.3f,
            "easetype", iTween.EaseType.easeOutBack
        ));

        plusHundredVisual.SetActive(true);
        iTween.ScaleFrom(plusHundredVisual, iTween.Hash(
            "scale", Vector3.zero,
            "time", 0.3f
        ));

        var cg = plusHundredVisual.GetComponent<CanvasGroup>();

        var plusHundredAnimTime = 1.5f;
        // Rising and fading are per frame, not per second: each frame the label rises 0.03 units,
        // and after 0.75 seconds its alpha drops by 0.075 a frame, so from 1 it reaches zero in
        // about 14 frames.
        var ascendSpeed = 0.03f;
        var fadeSpeed = 0.075f;
        var currentTime = 0f;

        var fromRotation = 0f;
        var toRotation = -10f;
        var rotSpeed = 2f;

        while (currentTime < plusHundredAnimTime)
        {
            currentTime += TimeManager.DeltaTime;
            plusHundredVisual.transform.Translate(0f, ascendSpeed, 0f);
            if (currentTime > plusHundredAnimTime / 2f)
            {
                cg.alpha -= fadeSpeed;
            }

            // Rotation swings between 0 and -10 degrees, a full swing every half second of
            // Time.time; at 0.25 seconds it is at -5 degrees.
            var lerp = Mathf.PingPong(Time.time * rotSpeed, 1f);
            plusHundredVisual.transform.rotation = Quaternion.Euler(0, 0, Mathf.Lerp(fromRotation, toRotation, lerp));

            yield return null;
        }
    }

    #region Loading Popup
    /// <summary>
    /// Keeps at most one loading popup; hiding clears the field so the next show makes a new one.
    /// </summary>
    void ShowLoadingPopup()
    {
        if (loadingPopup != null)
        {
            return;
        }

        loadingPopup = Instantiate(loadingPopupTemplate);
        PopupManager.Instance.Show(loadingPopup, 0f);
    }

    void HideLoadingPopup()
    {
        if (loadingPopup == null)
        {
            return;
        }

        loadingPopup.Close(0f);
        loadingPopup = null;
    }
    #endregion
}
