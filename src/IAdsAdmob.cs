/// <summary>
/// An ad network as ReklamScript drives it: banner, interstitial and rewarded video.
/// </summary>
public interface IAdsAdmob
{
    void SetListener(IAdsListener listener);
    void OnLoadedBannerGoogleAdmob(int possition);
    void DestroyBanner();
    void OnRequestAdInterstitialGoogleAdmob();
    void OnShowAdInterstitialGoogleAdmob();
    void OnRequestAdRewardedGoogleAdmob();
    void OnShowAdRewardedGoogleAdmob();
}
