using System.Collections.Generic;
using GarnoNo;
using GarnoNo.Popup;
using UnityEngine;
using UnityEngine.Events;

#pragma warning disable 0649
/// <summary>
/// Holds the balls and road patterns on sale and tells listeners when the selected one changes.
/// </summary>
public class MarketManager : MonoSingleton<MarketManager>
{
    [SerializeField]
    private BallTypeReorderable balls;
    [SerializeField]
    private RoadPatternReorderable roadPatterns;
    [SerializeField]
    private PopupMarket marketPopupTemplate;

    public UnityAction OnUpdateSelectedBall;
    public UnityAction OnUpdateSelectedRoad;

    public List<BallType> Balls { get { return balls.List; } }
    public List<RoadPattern> RoadPatternMarketList { get { return roadPatterns.List; } }

    /// <summary>
    /// The stored selection, or while there is none (-1) the first Free ball, as BallType.State
    /// reports it.
    /// </summary>
    public BallType CurrentBall { get { return Balls.Find(ball => ball.State == MarketState.Selected); } }
    public RoadPattern CurrentRoad { get { return RoadPatternMarketList.Find(road => road.State == MarketState.Selected); } }

    public void SelectBall(int id)
    {
        SJUserDataManager.Instance.SelectedBall = id;

        if (OnUpdateSelectedBall != null)
            OnUpdateSelectedBall();
    }

    public void OpenMarketPopup()
    {
        PopupMarket popup = Instantiate(marketPopupTemplate);
        PopupManager.Instance.Show(popup);
        popup.Init();
    }
}
