using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// The game's ads. The AdMob controller is created once, on first use, with this as its listener.
/// After the no-ads purchase the banner and interstitials stop; rewarded videos still play.
/// </summary>
public class ReklamScript : IAdsListener
{
    public delegate void RewardedVideoOdul(Reward odul);

    private static ReklamScript instance;
    private static ReklamScript Instance { get { return instance ?? (instance = new ReklamScript()); } }

    private static bool IsAdsRemoved { get { return PlayerPrefs.GetInt("RemoveAds", 0) == 1; } }

    private IAdsAdmob ads;
    private RewardedVideoOdul odul;
    private Reward reward;

    private ReklamScript()
    {
        // The controller reports the reward without its details, so they are kept from the video
        // itself; this handler comes first, before the controller's own.
        RewardBasedVideoAd.Instance.OnAdRewarded += (sender, args) => reward = args;
        ads = new AdsGoogleAdmobController();
        ads.SetListener(this);
        // Both are loaded ahead, so the first show finds them ready.
        ads.OnRequestAdInterstitialGoogleAdmob();
        ads.OnRequestAdRewardedGoogleAdmob();
    }

    /// <summary>
    /// The callback runs once, when the reward is granted. A video closed early drops it.
    /// </summary>
    public static void RewardedReklamGoster(RewardedVideoOdul odul)
    {
        Instance.odul = odul;
        Instance.ads.OnShowAdRewardedGoogleAdmob();
    }

    public static void InsterstitialGoster()
    {
        if (IsAdsRemoved)
            return;

        Instance.ads.OnShowAdInterstitialGoogleAdmob();
        // An interstitial shows only once, so the next one is requested.
        Instance.ads.OnRequestAdInterstitialGoogleAdmob();
    }

    public static void BannerGoster()
    {
        if (IsAdsRemoved)
            Instance.ads.DestroyBanner();
        else
            Instance.ads.OnLoadedBannerGoogleAdmob(1);
    }

    public void OnRewardedAdsLoaded()
    {
        // The controller loads the next video after each close, so there is nothing to do here.
    }

    public void OnWatchEndRewardedAds()
    {
        RewardedVideoOdul callback = odul;
        odul = null;
        if (callback != null)
            callback(reward);
    }

    public void HandleRewardBasedVideoClosed()
    {
        odul = null;
    }
}
