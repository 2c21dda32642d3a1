/*
 * Shows one of three landing ratings, each a CanvasGroup that zooms in, holds and fades out, with
 * a score label. The amount shown is LevelFinishScoreBase times the multiplier (3, 2 or 1) times
 * CurrentLevelNumber plus one.
 */
using UnityEngine;
using System.Collections;
using GarnoNo;
using TMPro;

public class BullseyePanelHandler : RGMonoBehaviour
{
    [SerializeField]
    private CanvasGroup bullseye;

    [SerializeField]
    private CanvasGroup great;

    [SerializeField]
    private CanvasGroup good;

    [SerializeField]
    private TextMeshProUGUI x3Text;

    [SerializeField]
    private TextMeshProUGUI x2Text;

    [SerializeField]
    private TextMeshProUGUI x1Text;

    public void TriggerBullseye()
    {
        // For example, a base of 10 with CurrentLevelNumber 4 shows +150 for a bullseye.
        x3Text.text = "+" + ((levelFinishScoreBase * 3) * (GameManager.Instance.CurrentLevelNumber + 1)).ToString();
        StartCoroutine(TextAppearRoutine(bullseye));
    }

    public void TriggerGreat()
    {
        x2Text.text = "+" + ((levelFinishScoreBase * 2) * (GameManager.Instance.CurrentLevelNumber + 1)).ToString();
        StartCoroutine(TextAppearRoutine(great));
    }

    public void TriggerGood()
    {
        x1Text.text = "+" + ((levelFinishScoreBase * 1) * (GameManager.Instance.CurrentLevelNumber + 1)).ToString();
        StartCoroutine(TextAppearRoutine(good));
    }

    IEnumerator TextAppearRoutine(CanvasGroup cg)
    {
        // Starts invisible at triple size; over 0.5 seconds alpha eases in while scale shrinks to
        // 1, then the sound plays, the panel holds for 0.5 seconds, and it fades out linearly over
        // 0.5 seconds.
        cg.alpha = 0f;
        cg.transform.localScale = Vector3.one * 3f;

        float timer = 0f;
        float animTime = 0.5f;

        while (timer < animTime)
        {
            timer += TimeManager.DeltaTime;
            float t = timer / animTime;
            cg.alpha = Ease.EaseInExpo(0f, 1f, t);
            cg.transform.localScale = Vector3.one * Ease.EaseInSine(3f, 1f, t);
            yield return null;
        }

        SoundManager.PlaySound(AudioTypes.GameEnd);

        // Exact end values are set because t on the last frame can pass 1.
        cg.alpha = 1f;
        cg.transform.localScale = Vector3.one;

        yield return new WaitForSeconds(0.5f);

        timer = 0f;
        while (timer < animTime)
        {
            timer += TimeManager.DeltaTime;
            float t = timer / animTime;

            cg.alpha = Ease.Linear(1f, 0f, t);
            yield return null;
        }

        cg.alpha = 0f;
    }

    private float levelFinishScoreBase
    {
        get { return GameManager.Instance.Settings.LevelFinishScoreBase; }
    }
}
