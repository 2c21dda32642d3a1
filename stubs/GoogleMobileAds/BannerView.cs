// Stand-in for the Google Mobile Ads SDK's BannerView: a load always succeeds and shows the banner,
// as the SDK does; Destroy takes it away. Each change is logged.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        private readonly string adUnitId;
        private readonly AdPosition position;

        private bool shown;
        private bool destroyed;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.position = position;
        }

        public void LoadAd(AdRequest request)
        {
            if (destroyed)
            {
                return;
            }
            shown = true;
            Debug.Log("[ads] banner shown at " + position + " (" + adUnitId + ")");
            if (OnAdLoaded != null)
            {
                OnAdLoaded(this, EventArgs.Empty);
            }
        }

        public void Destroy()
        {
            if (shown)
            {
                Debug.Log("[ads] banner removed");
            }
            shown = false;
            destroyed = true;
        }
    }
}
