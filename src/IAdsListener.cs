/// <summary>
/// What an IAdsAdmob reports about its rewarded video.
/// </summary>
public interface IAdsListener
{
    void OnRewardedAdsLoaded();
    void OnWatchEndRewardedAds();
    void HandleRewardBasedVideoClosed();
}
