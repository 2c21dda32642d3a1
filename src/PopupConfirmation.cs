using GarnoNo.Popup;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

#pragma warning disable 0649
/// <summary>
/// Asks before a purchase. Icon and Price are set before Init shows them.
/// </summary>
public class PopupConfirmation : PopupBase
{
    [SerializeField]
    private Image iconImage;
    [SerializeField]
    private TextMeshProUGUI priceText;

    public Sprite Icon { get; set; }
    public int Price { get; set; }

    public UnityAction OnConfirm;

    public void Init()
    {
        iconImage.sprite = Icon;
        priceText.text = Price.ToString();
    }

    public void OnConfirmButtonTap()
    {
        if (OnConfirm != null)
            OnConfirm();

        Close();
    }

    public void OnCancelButtonTap()
    {
        Close();
    }
}
