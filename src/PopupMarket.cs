using System.Collections.Generic;
using GarnoNo;
using GarnoNo.Popup;
using TMPro;
using UnityEngine;

#pragma warning disable 0649
/// <summary>
/// The ball market: one pooled row per ball. Closing the popup hands the rows back to the pool.
/// </summary>
public class PopupMarket : PopupBase
{
    [SerializeField]
    private Transform content;
    [SerializeField]
    private TextMeshProUGUI currencyText;

    private List<BallMarketItem> items = new List<BallMarketItem>();

    public void Init()
    {
        foreach (BallType ball in MonoSingleton<MarketManager>.Instance.Balls)
        {
            BallMarketItem item = MonoSingleton<ObjectPooler>.Instance.GetPooledObject<BallMarketItem>(string.Empty);
            item.transform.SetParent(content, false);
            item.Market = this;
            item.Initialize(ball);
            items.Add(item);
        }
    }

    private void Update()
    {
        // Rewarded videos add currency without a redraw, so the amount is read every frame.
        currencyText.text = Mathf.RoundToInt((float)SJUserDataManager.Instance.Currency).ToString();
    }

    public void RefreshMarket()
    {
        foreach (BallMarketItem item in items)
        {
            item.RefreshUI();
        }
    }

    public void OnCloseButtonTap()
    {
        Close();
    }
}
