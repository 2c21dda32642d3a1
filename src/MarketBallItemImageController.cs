using GarnoNo;
using UnityEngine;

/// <summary>
/// Pulses the gift icon of a market row while its follow reward is on offer.
/// </summary>
public class MarketBallItemImageController : RGMonoBehaviour
{
    public void StartAnimation()
    {
        iTween.Stop(gameObject);
        iTween.ScaleTo(gameObject, iTween.Hash(
            "scale", Vector3.one * 1.1f,
            "time", 0.5f,
            "easetype", iTween.EaseType.easeInOutSine,
            "looptype", iTween.LoopType.pingPong));
    }

    /// <summary>
    /// Rows are pooled, so a recycled icon is put back to its normal size.
    /// </summary>
    public void StopAnimation()
    {
        iTween.Stop(gameObject);
        transform.localScale = Vector3.one;
    }
}
