/*
 * Shows the end of a run. Show activates the hidden panel and offers either the continue panel or
 * the final score panel. It then splashes paint, fades the background in and posts the score to
 * the leaderboard. Continue and decline results reach the caller through OnContinue and OnDecline,
 * each checked for null before being raised.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using GarnoNo;

public class GameOverHandler : RGMonoBehaviour {

    [SerializeField] private EndGamePanel endGamePanel;

    [SerializeField] private ContinuePanel continuePanel;

    [SerializeField] private GameOverScreenSplash gameOverScreenSplash;

    [SerializeField] private Image background;

    void Start()
    {
        // Hidden at startup, so nothing is visible until Show activates it.
        gameObject.SetActive(false);
    }

    public UnityEngine.Events.UnityAction OnContinue;

    public UnityEngine.Events.UnityAction OnDecline;

    public void Show(int highscore, int currentScore, int percentage, bool showContinue)
    {
        gameObject.SetActive(true);

        if(showContinue){
            // Declining falls through to the final score panel, then raises OnDecline.
            continuePanel.OnContinueDeclined += () =>
            {
                endGamePanel.Show(highscore,currentScore,percentage);
                if(OnDecline != null){
                    OnDecline();
                }
            };

            // Accepting raises OnContinue, then fades the background out and shrinks the splashes.
            continuePanel.OnContinueCompleted += () =>
            {
                if(OnContinue != null){
                    OnContinue();
                }
                BackgroundFade();
                gameOverScreenSplash.Revive();
            };

            continuePanel.Show(percentage);
        }
        else
        {
            endGamePanel.Show(highscore,currentScore,percentage);
        }

        gameOverScreenSplash.Splash();

        CanvasOpening();

        MonoSingleton<GameServicesManager>.Instance.PostScoreOnLeaderBoard(currentScore);
    }

    private void CanvasOpening()
    {
        background.color = background.color.ChangeAlpha(0);

        GetComponent<CanvasGroup>().alpha = 1;

        // Alpha starts at 0 and, after a 0.4 second delay, rises to 0.25 over 0.7 seconds. Both
        // background tweens share one name and call BackgroundTweenUpdate by name.
        iTween.ValueTo(gameObject, iTween.Hash(
            "name", "BackgroundTween",
            "from", background.color.a,
            "to", 0.25f,
            "time", 0.7f,
            "delay", 0.4f,
            "onupdate", "BackgroundTweenUpdate"
            )
        );
    }

    void BackgroundFade()
    {
        iTween.ValueTo(gameObject, iTween.Hash(
            "name", "BackgroundTween",
            "from", background.color.a,
            "to", 0,
            "time", 0.7f,
            "onupdate", "BackgroundTweenUpdate"
            )
        );
    }

    void BackgroundTweenUpdate(float newAlpha){
        background.color = background.color.ChangeAlpha(newAlpha);
    }
}
