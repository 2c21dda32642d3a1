using GarnoNo;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 0649
/// <summary>
/// The in-game top bar: score, the progress bar between this road and the next, and the perfect
/// pop-ups.
/// </summary>
public class TopBarHandler : RGMonoBehaviour
{
    [SerializeField]
    private CanvasGroup canvasGroup;
    [SerializeField]
    private TextMeshProUGUI scoreText;
    [SerializeField]
    private TextMeshProUGUI currentRoadText;
    [SerializeField]
    private TextMeshProUGUI nextRoadText;
    [SerializeField]
    private Image progressBar;
    [SerializeField]
    private Image currentRoadImage;
    [SerializeField]
    private Image nextRoadImage;
    [SerializeField]
    private Image ballImage;
    [SerializeField]
    private TextMeshProUGUI perfectText;
    [SerializeField]
    private TextMeshProUGUI pointsText;
    [SerializeField]
    private ParticleSystem perfectTextParticle;
    [SerializeField]
    private GameObject tutorialsBar;

    /// <summary>
    /// The progress bar's fill, 0 to 1.
    /// </summary>
    public float BarT
    {
        get { return progressBar.fillAmount; }
        set { progressBar.fillAmount = value; }
    }

    public void SetScore(int score)
    {
        scoreText.text = score.ToString();
    }

    public void UpdateScore(int score)
    {
        SetScore(score);
        iTween.Stop(scoreText.gameObject);
        scoreText.transform.localScale = Vector3.one * 1.2f;
        iTween.ScaleTo(scoreText.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.2f));
    }

    /// <summary>
    /// Takes the road number as shown, so the bar runs from road n to road n + 1.
    /// </summary>
    public void UpdateRoad(int road)
    {
        currentRoadText.text = road.ToString();
        nextRoadText.text = (road + 1).ToString();
    }

    public void UpdatePerfectScore(int points)
    {
        pointsText.text = "+" + points;
    }

    public void PerfectTextChange()
    {
        int perfectCount = GameManager.Instance.perfectPoints;
        perfectText.text = perfectCount > 1 ? $"Perfect x{perfectCount}" : "Perfect";
    }

    public void PerfectTextAppear()
    {
        TextAppear(perfectText, "OnPerfectTextFade");
    }

    public void PointsAppear()
    {
        TextAppear(pointsText, "OnPointsTextFade");
    }

    public void PerfectTextParticlePlay()
    {
        perfectTextParticle.Play();
    }

    /// <summary>
    /// Pops the text in, then fades it out after half a second.
    /// </summary>
    private void TextAppear(TextMeshProUGUI text, string fadeCallback)
    {
        iTween.Stop(text.gameObject);
        text.alpha = 1f;
        text.transform.localScale = Vector3.zero;
        iTween.ScaleTo(text.gameObject, iTween.Hash(
            "scale", Vector3.one,
            "time", 0.2f,
            "easetype", iTween.EaseType.easeOutBack));
        iTween.ValueTo(text.gameObject, iTween.Hash(
            "from", 1f,
            "to", 0f,
            "time", 0.3f,
            "delay", 0.5f,
            "onupdate", fadeCallback,
            "onupdatetarget", gameObject));
    }

    private void OnPerfectTextFade(float val)
    {
        perfectText.alpha = val;
    }

    private void OnPointsTextFade(float val)
    {
        pointsText.alpha = val;
    }

    public void HideTutorialsBar()
    {
        tutorialsBar.SetActive(false);
    }

    public void CanvasClosing()
    {
        FadeTo(0f);
    }

    /// <summary>
    /// After a continue the tutorials bar shows until the tap that resumes play.
    /// </summary>
    public void CanvasOpening(bool showTutorials)
    {
        tutorialsBar.SetActive(showTutorials);
        FadeTo(1f);
    }

    private void FadeTo(float alpha)
    {
        iTween.StopByName(gameObject, "CanvasFade");
        iTween.ValueTo(gameObject, iTween.Hash(
            "name", "CanvasFade",
            "from", canvasGroup.alpha,
            "to", alpha,
            "time", 0.3f,
            "onupdate", "OnAlphaUpdate"));
    }

    /// <summary>
    /// Called by name through iTween's "onupdate".
    /// </summary>
    private void OnAlphaUpdate(float val)
    {
        canvasGroup.alpha = val;
    }

    public void ChangeTopMenuBallColor(Color color)
    {
        ballImage.color = color;
    }

    /// <summary>
    /// The bar and this road's mark take this road's colour, the next road's mark its own.
    /// </summary>
    public void ChangeTopMenuColor(Color current, Color next)
    {
        progressBar.color = current;
        currentRoadImage.color = current;
        nextRoadImage.color = next;
    }
}
