using GarnoNo;
using TMPro;
using UnityEngine;

#pragma warning disable 0649
/// <summary>
/// The start menu's texts, and its fade-out when the first tap starts the game.
/// </summary>
public class StartMenuHandler : RGMonoBehaviour
{
    [SerializeField]
    private CanvasGroup canvasGroup;
    [SerializeField]
    private TextMeshProUGUI highScoreText;
    [SerializeField]
    private TextMeshProUGUI roadText;

    public string HighScoreText
    {
        get { return highScoreText.text; }
        set { highScoreText.text = value; }
    }

    /// <summary>
    /// Roads count from 0, but like the top bar the menu shows road 0 as road 1.
    /// </summary>
    public void UpdateRoadText(int roadLevel)
    {
        roadText.text = $"Road {roadLevel + 1}";
    }

    public void CanvasClosing()
    {
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", canvasGroup.alpha,
            "to", 0f,
            "time", 0.3f,
            "easetype", iTween.EaseType.easeOutSine,
            "onupdate", "OnAlphaUpdate"));
    }

    /// <summary>
    /// Called by name through iTween's "onupdate".
    /// </summary>
    private void OnAlphaUpdate(float val)
    {
        canvasGroup.alpha = val;
    }
}
