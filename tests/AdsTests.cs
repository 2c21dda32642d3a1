/*
 * Drives ReklamScript and the no-ads button in a started game and checks results three ways: the
 * OnAdRewarded event of RewardBasedVideoAd.Instance, the RemoveAds key in PlayerPrefs, and log
 * text captured by TestHost.Log. Private members of RewardBasedVideoAd are reached by reflection
 * to force the no-video-ready state and to raise its closed event by hand. A purchase completes
 * only after StandInStore.ApproveNextPurchase, so the same button click covers both the unpaid and
 * the paid path.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Example;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Rewarded videos, the banner and interstitial through ReklamScript, and the no-ads purchase.
    /// </summary>
    public class AdsTests
    {
        /// <summary>
        /// Matches instance members that are not public, such as the loaded field and the
        /// OnAdClosed delegate field.
        /// </summary>
        const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        [Fact]
        public void RewardedVideoReachesItsCallbackOnce_WithTheReward()
        {
            TestHost.StartGame();
            Reward granted = null;
            // The ??= keeps the first Reward raised, so the second video's reward cannot overwrite
            // what the first callback should have received.
            EventHandler<Reward> seen = (sender, reward) => granted ??= reward;
            RewardBasedVideoAd.Instance.OnAdRewarded += seen;
            var rewards = new List<Reward>();
            try
            {
                ReklamScript.RewardedReklamGoster(rewards.Add);
                // The next video is another caller's.
                ReklamScript.RewardedReklamGoster(reward => { });
            }
            finally
            {
                // Removed in finally so the handler does not stay on the shared instance if a call
                // throws.
                RewardBasedVideoAd.Instance.OnAdRewarded -= seen;
            }
            Assert.NotNull(granted);
            // Single fails if the first callback also ran for the second video, and Same checks
            // that it got the exact Reward object the event raised.
            Assert.Same(granted, Assert.Single(rewards));
        }

        [Fact]
        public void VideoClosedWithoutRewardDropsTheCallback()
        {
            TestHost.StartGame();
            var video = RewardBasedVideoAd.Instance;
            int calls = 0;
            // No video ready, so the callback waits; the player then closes a video before its reward.
            typeof(RewardBasedVideoAd).GetField("loaded", Private).SetValue(video, false);
            ReklamScript.RewardedReklamGoster(reward => calls++);

            ((EventHandler<EventArgs>)typeof(RewardBasedVideoAd).GetField("OnAdClosed", Private).GetValue(video))(video, EventArgs.Empty);
            // Showing a video after the close would reach the callback if it were still waiting.
            video.Show();

            Assert.Equal(0, calls);
        }

        [Fact]
        public void UnpaidNoAdsPurchaseLeavesAdsOn()
        {
            TestHost.StartGame();
            Assert.True(Program.Click("NoAdsButton"));

            // With no approved purchase, RemoveAds reads 0, and both the banner and the
            // interstitial still log as shown.
            Assert.Equal(0, PlayerPrefs.GetInt("RemoveAds", 0));
            string log = TestHost.Log(() =>
            {
                ReklamScript.BannerGoster();
                ReklamScript.InsterstitialGoster();
            });
            Assert.Contains("[ads] banner shown", log);
            Assert.Contains("[ads] interstitial shown", log);
        }

        [Fact]
        public void PurchaseTheTestLetsThrough_TurnsBannerAndInterstitialOff()
        {
            TestHost.StartGame();
            StandInStore.ApproveNextPurchase();
            Assert.True(Program.Click("NoAdsButton"));
            Assert.Equal(1, PlayerPrefs.GetInt("RemoveAds", 0));

            int rewards = 0;
            // The reloaded scene's camera asks for the banner again; rewarded videos still play.
            string log = TestHost.Log(() =>
            {
                SceneManager.LoadScene("GameScene");
                Program.Frames(2);
                ReklamScript.InsterstitialGoster();
                ReklamScript.RewardedReklamGoster(reward => rewards++);
            });

            Assert.Contains("[ads] banner removed", log);
            Assert.DoesNotContain("[ads] banner shown", log);
            Assert.DoesNotContain("[ads] interstitial shown", log);
            // Exactly one reward shows that the no-ads state leaves rewarded videos working.
            Assert.Equal(1, rewards);
        }
    }
}
