/*
 * Describes one road look sold in the market as a ScriptableObject asset, with textures for the
 * road and its end, an icon, a price and an unlock type. State picks the market button by checking
 * the user's saved selection first, then IsUnlocked, then the unlock type. Unlock flags and
 * watched-video counts are kept in PlayerPrefs under keys built from Id.
 */
using UnityEngine;
using GarnoNo;

#pragma warning disable 0649
public class RoadPattern : ScriptableObject
{
    public Texture2D RoadTexture;
    public Texture2D EndRoadTexture;
    public Sprite MarketIcon;

    public int Id;
    public int Price;
    public int VideoWatchPrice;
    public UnlockType UnlockType;

    public MarketState State
    {
        get
        {
            // With no saved selection (-1), every Ruby-type pattern reports Selected.
            if (SJUserDataManager.Instance.SelectedRoad == Id ||
                (SJUserDataManager.Instance.SelectedRoad == -1 && UnlockType == UnlockType.Ruby))
            {
                return MarketState.Selected;
            }
            if (IsUnlocked)
            {
                return MarketState.Unlocked;
            }
            switch (UnlockType)
            {
                default:
                    Debug.LogError("Unknown state in RoadType.State, assuming it is unlocked...");
                    return MarketState.Unlocked;
                case UnlockType.Ruby:
                    return MarketState.Buy;
                case UnlockType.Video:
                    return MarketState.Watch;
                case UnlockType.FollowBelvotec:
                    return MarketState.FollowBelvotec;
                case UnlockType.FollowRuby:
                    return MarketState.FollowRuby;
            }
        }
    }

    /// <summary>
    /// The keys include Id, so Id 3 gives UnlockedRoad3; two patterns with the same Id would share
    /// their stored state.
    /// </summary>
    private string unlockedKey                  { get { return $"UnlockedRoad{Id}";}}
    private string watchedVideosKey             { get { return $"WatchedRoad{Id}";}}

    public bool IsUnlocked                      { get { return (UnlockType == UnlockType.Ruby) || PlayerPrefs.GetInt(unlockedKey, 0) == 1;} }
    /// <summary>
    /// Currency is rounded before the comparison: 99.6 becomes 100, so a price of 100 counts as
    /// affordable.
    /// </summary>
    public bool CanAfford                       { get { return Price <= Mathf.RoundToInt((float)SJUserDataManager.Instance.Currency);} }
    public int WatchedVideos                    { get { return PlayerPrefs.GetInt(watchedVideosKey, 0); } set { PlayerPrefs.SetInt(watchedVideosKey, value); } }

    public void UnlockRoad()
    {
        PlayerPrefs.SetInt(unlockedKey, 1);
    }
}
