// Stand-in for the Google Mobile Ads SDK's InterstitialAd: a load always succeeds; Show logs the
// ad and raises opening then closed at once, and the shown ad is used up.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        /// <summary>
        /// Nothing in this stub raises this event, unlike the SDK, which raises it when a tap on
        /// the ad leaves the app.
        /// </summary>
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        private readonly string adUnitId;
        private bool loaded;
        private bool destroyed;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            if (destroyed)
            {
                return;
            }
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
            if (!loaded || destroyed)
            {
                return;
            }
            loaded = false;
            Debug.Log("[ads] interstitial shown (" + adUnitId + ")");
            if (OnAdOpening != null)
            {
                OnAdOpening(this, EventArgs.Empty);
            }
            if (OnAdClosed != null)
            {
                OnAdClosed(this, EventArgs.Empty);
            }
        }

        public void Destroy()
        {
            loaded = false;
            destroyed = true;
        }
    }
}
