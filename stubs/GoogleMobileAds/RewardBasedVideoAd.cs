// Stand-in for the Google Mobile Ads SDK's RewardBasedVideoAd: one shared instance; a load always
// succeeds; Show logs the video and raises opening, started, rewarded and closed in that order,
// as if the player watched it to the end, and the shown video is used up.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class RewardBasedVideoAd
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        private static readonly RewardBasedVideoAd instance = new RewardBasedVideoAd();

        private string adUnitId;
        private bool loaded;

        public static RewardBasedVideoAd Instance
        {
            get { return instance; }
        }

        private RewardBasedVideoAd()
        {
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            loaded = true;
            if (OnAdLoaded != null)
            {
                OnAdLoaded(this, EventArgs.Empty);
            }
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            loaded = false;
            Debug.Log("[ads] rewarded video shown (" + adUnitId + ")");
            if (OnAdOpening != null)
            {
                OnAdOpening(this, EventArgs.Empty);
            }
            if (OnAdStarted != null)
            {
                OnAdStarted(this, EventArgs.Empty);
            }
            if (OnAdRewarded != null)
            {
                OnAdRewarded(this, new Reward { Type = "Reward", Amount = 1 });
            }
            if (OnAdClosed != null)
            {
                OnAdClosed(this, EventArgs.Empty);
            }
        }
    }
}
