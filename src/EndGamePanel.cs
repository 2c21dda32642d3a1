/*
 * Shows the end-of-run results. Show fills the score, best score and completion texts, decides
 * whether the extra-gems badge appears, and pops the listed elements in one after another. While
 * the panel is enabled a tap-to-restart label pulses, and a screen touch while the game is over
 * restarts the game.
 */
using System.Collections.Generic;
using GarnoNo;
using TMPro;
using UnityEngine;

public class EndGamePanel : RGMonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI tapToRestart;

    [SerializeField]
    private TextMeshProUGUI currentScoreText;

    [SerializeField]
    private TextMeshProUGUI percentageText;

    [SerializeField]
    private TextMeshProUGUI highScoreText;

    [SerializeField]
    private GameObject crownGroup;

    [SerializeField]
    List<Transform> uiElements;

    [SerializeField]
    private GameObject extraGemsVisual;

    [SerializeField]
    public UnityEngine.Events.UnityAction OnContinueDeclined;
    public UnityEngine.Events.UnityAction OnContinueCompleted;

    /// <summary>
    /// Runs on every activation, so the pulse starts each time Show turns the panel on.
    /// </summary>
    void OnEnable()
    {
        TapToRestartMovement();
    }

    void Start()
    {

        foreach (var element in uiElements)
        {
            element.localScale = Vector3.zero;
        }

        gameObject.SetActive(false);
    }

    public void Show(int highscore, int currentScore, int percentage, float delay = 0.2f)
    {
        // The badge shows when the next game count is a multiple of the setting: with a setting of
        // 3 and GameCount 2, 3 % 3 is 0 so it shows; a setting of zero throws on the modulo.
        if ((GameManager.Instance.GameCount + 1) % GameManager.Instance.Settings.GameCountBeforeExtraGems == 0)
        {
            extraGemsVisual.SetActive(true);
        }
        else
        {
            extraGemsVisual.SetActive(false);
        }
        gameObject.SetActive(true);
        highScoreText.text = highscore.ToString();
        currentScoreText.text = currentScore.ToString();

        percentageText.text = $"%{percentage} Completed";

        CanvasOpening(delay);
    }

    public void TapToRestartMovement()
    {
        // Pulses the label's alpha between 1 and 0.4, 0.7 seconds each way, through
        // OnTapToRestartUpdate called by name.
        iTween.ValueTo(tapToRestart.gameObject, iTween.Hash(
           "name", "TaptoRestartIncrease",
           "from", 1f,
           "to", 0.4f,
           "onupdate", "OnTapToRestartUpdate",
           "onupdatetarget", this.gameObject,
           "time", 0.7f,
           "easetype", iTween.EaseType.easeInOutSine,
           "looptype", iTween.LoopType.pingPong));
    }

    void OnTapToRestartUpdate(float value)
    {
        tapToRestart.alpha = value;
    }

    void CanvasOpening(float delay)
    {
        GetComponent<CanvasGroup>().alpha = 1f;
        var delayGap = 0.05f;

        var popInTime = 0.1f;

        // Delays stagger by 0.05 seconds, so with the default 0.2 the first three elements start
        // at 0.2, 0.25 and 0.3 seconds.
        foreach (var element in uiElements)
        {
            PopElementIn(element.gameObject, popInTime, delay);
            delay += delayGap;
        }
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

    void Update()
    {
        // A touch while the game is not over does nothing.
        if (InputManager.ScreenTouchDown && GameManager.Instance.IsGameOver)
        {
            GameManager.Instance.RestartGame();
        }
    }
}
