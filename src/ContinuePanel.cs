/*
 * Runs a timed continue offer. Show pops the UI in and starts a five-second countdown coroutine
 * that ticks a clock sound and drains a ring, and the countdown is frozen while isAdInProgress is
 * true. Either rewarded-ad callback reaches AdFinished, which raises OnContinueCompleted.
 * Declining or timing out raises OnContinueDeclined instead. Every exit ends in SetActive(false),
 * which also stops the countdown coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using GarnoNo;
using GarnoNo.Popup;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ContinuePanel : MonoBehaviour
{
    [SerializeField]
    private CanvasGroup canvasGroup;

    [SerializeField]
    private TextMeshProUGUI percentageText;

    [SerializeField]
    private TextMeshProUGUI noThanksButton;

    [SerializeField]
    private GameObject continueButton;

    [SerializeField]
    private Image countdownRing;

    [SerializeField]
    private PopupLoading loadingPopupTemplate = null;
    private PopupLoading loadingPopup = null;

    public UnityEngine.Events.UnityAction OnContinueDeclined;
    public UnityEngine.Events.UnityAction OnContinueCompleted;

    [SerializeField]
    private List<AnimatedTransformDetails> uiElements;

    #region Private Variables

    private bool willContinue;
    /// <summary>
    /// While true, the countdown and its tick timer stop advancing.
    /// </summary>
    private bool isAdInProgress;
    private bool isCountdownEnded;

    private bool didShowAd;

    #endregion

    /// <summary>
    /// Elements start at zero scale so Show's pop-in tweens grow them, and the no-thanks text
    /// starts invisible.
    /// </summary>
    private void Start()
    {
        countdownRing.fillAmount = 1f;

        foreach (var element in uiElements)
        {
            element.Transform.localScale = Vector3.zero;
        }

        noThanksButton.color = noThanksButton.color.ChangeAlpha(0);

        gameObject.SetActive(false);
    }

    public void Show(int percentage)
    {
        gameObject.SetActive(true);

        // For 75 this reads "%75 Completed".
        percentageText.text = $"%{percentage} Completed";

        canvasGroup.alpha = 1;

        var elementAppearanceDuration = 0.1f;


        foreach (var element in uiElements)
        {
            // Each element grows over 0.1 seconds after its own delay, and each tween calls a
            // method named PopSound on this object as it starts.
            PopElementIn(element.Transform.gameObject, elementAppearanceDuration, element.Delay);
        }

        // The no-thanks text stays invisible for two seconds, then fades in over half a second.
        NoThanksButtonFade();

        // A finished ad deactivates the panel, which stops the countdown before its own reset, so
        // the flags are cleared here too.
        isAdInProgress = false;
        isCountdownEnded = false;

        StartCoroutine(BeginCountdown(0.7f));
    }

    void ContinueButtonMovement()
    {
        iTween.ScaleTo(continueButton, iTween.Hash(
            "scale", Vector3.one * 1.05f,
            "time", 0.5f,
            "easetype", iTween.EaseType.easeInOutSine,
            "looptype", iTween.LoopType.pingPong));
    }

    void NoThanksButtonFade()
    {
        iTween.ValueTo(noThanksButton.gameObject, iTween.Hash(
            "name", "TaptoRestartIncrease",
            "from", 0f,
            "to", 1f,
            "delay", 2f,
            "onupdate", "OnNoThanksButtonUpdate",
            "onupdatetarget", this.gameObject,
            "time", 0.5f,
            "easetype", iTween.EaseType.easeInOutSine));
    }

    /// <summary>
    /// Called by name from the fade tween's onupdate, so this name must match that string.
    /// </summary>
    void OnNoThanksButtonUpdate(float value)
    {
        noThanksButton.alpha = value;
    }

    void PopElementIn(GameObject element, float time, float delay)
    {
        iTween.ScaleTo(element, iTween.Hash(
            "scale", new Vector3(1f, 1f, 1f),
            "easetype", iTween.EaseType.easeOutBack,
            "time", time,
            "onstarttarget", this.gameObject,
            "onstart", "PopSound",
            "delay", delay));
    }

    IEnumerator BeginCountdown(float delay)
    {
        yield return new WaitForSeconds(delay);

        ContinueButtonMovement();

        var timer = 0f;

        // Starting at 0.38 of a 0.61 period, the first tick sounds after 0.23 seconds of running
        // time and then every 0.61 seconds, alternating the second PlaySound argument between 2
        // and 1.5.
        var tickTockTimer = 0.38f;
        var tickTockRate = 0.61f;
        var tick = true;

        while (timer < 5f)
        {
            if (!isAdInProgress)
            {
                timer += TimeManager.DeltaTime;
                tickTockTimer += TimeManager.DeltaTime;
            }

            if (tickTockTimer >= tickTockRate)
            {
                tickTockTimer -= tickTockRate;
                if (tick)
                {
                    SoundManager.PlaySound(AudioTypes.ClockTick, 2);
                }
                else
                {
                    SoundManager.PlaySound(AudioTypes.ClockTick, 1.5f);
                }
                tick = !tick;
            }

            // At 2.5 seconds the ring is half full, and it holds still while an ad is in progress.
            countdownRing.fillAmount = 1f - (timer / 5f);

            if (isCountdownEnded)
                break;

            yield return null;
        }

        isCountdownEnded = false;

        // This runs after an early break as well as on timeout.
        if (OnContinueDeclined != null)
            OnContinueDeclined();

        gameObject.SetActive(false);
    }

    public void OnEnable()
    {
    }

    void OnRewardedVideoFailedToPlayEvent(string adUnitId, string error)
    {
        // Clearing the flag lets the countdown resume.
        isAdInProgress = false;
    }

    void OnRewardedVideoReceivedRewardEvent(string adUnitId, string label, float amount)
    {
        Debug.Log("ALEX Reward RECEIVED");
    }

    public void Continue()
    {
        // Unlike ContinueButtonPressed, this does not freeze the countdown while the ad plays.
        ReklamScript.RewardedReklamGoster(new ReklamScript.RewardedVideoOdul(OnVideoRewarded));
    }

    public void OnVideoRewarded(Reward odul)
    {
     AdFinished();       
    }

    /// <summary>
    /// Waits up to two seconds for willContinue, then closes any loading popup and completes the
    /// continue only if the flag was set in time.
    /// </summary>
    private IEnumerator AdChecker()
    {
        var timer = 0f;

        while (timer < 2f)
        {
            timer += TimeManager.DeltaTime;
            if (willContinue)
                break;

            yield return null;
        }

        HideLoadingPopup();

        if (willContinue)
        {
            AdFinished();
        }
    }

    public void ContinueButtonPressed()
    {
        // Set before the ad request so the countdown freezes at once; the failure handler clears
        // it.
        isAdInProgress = true;
        Debug.Log("Show Rewarded---->");
        ReklamScript.RewardedReklamGoster(new ReklamScript.RewardedVideoOdul(OnContinueButtonVideoRewarded));
    }

    public void OnContinueButtonVideoRewarded(Reward odul)
    {
        AdFinished();      
    }
    
    public void NoThanksButtonPressed()
    {
        if (OnContinueDeclined != null)
            OnContinueDeclined();

        gameObject.SetActive(false);
    }

    public void AdFinished()
    {
        willContinue = true;
        isCountdownEnded = true;

        // Listeners run before the panel is deactivated.
        if (OnContinueCompleted != null)
            OnContinueCompleted();

        gameObject.SetActive(false);
    }

    #region Remove Events
    void OnDisable()
    {
        RemoveEvents();
    }
    #endregion

    void RemoveEvents()
    {
    }

    #region Loading Popup
    /// <summary>
    /// Keeps at most one loading popup, shown through PopupManager with no delay; hiding clears the
    /// field so the next show makes a new instance.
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
