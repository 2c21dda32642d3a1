/*
 * Handles the start menu's button taps. The settings button opens a new popup in the same way
 * SettingsHandler does. The leaderboard, no-ads and store buttons pass straight to the
 * GameServicesManager, PurchaseManager and MarketManager singletons.
 */
using GarnoNo;
using GarnoNo.Popup;
using UnityEngine;

#pragma warning disable 0649
public class StartMenuButtonsHandler : RGMonoBehaviour
{
    [SerializeField]
    private PopupSettings settingsPopupTemplate;

    #region Buttons
    public void OnSettingsButtonTap()
    {
        PopupSettings newPopUp = Instantiate(settingsPopupTemplate);
        MonoSingleton<PopupManager>.Instance.Show(newPopUp);
        newPopUp.Init();
    }

    public void OnLeaderboardButtonTap()
    {
        MonoSingleton<GameServicesManager>.Instance.ShowLeaderboard();
    }

    public void OnNoAdsButtonTap()
    {
        MonoSingleton<PurchaseManager>.Instance.RemoveAds();
    }

    public void OnStoreButtonTap()
    {
        MonoSingleton<MarketManager>.Instance.OpenMarketPopup();
    }
    #endregion
}
