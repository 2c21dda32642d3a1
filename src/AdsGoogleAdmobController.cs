/*
 * Wraps Google Mobile Ads banner, interstitial and rewarded video ads, reading each ad unit ID
 * from a PlayerPrefs string key. The constructor starts the SDK with the app ID and subscribes the
 * rewarded-video handlers once, on the shared rewarded singleton. Banner and interstitial objects
 * are rebuilt on every request, replacing and destroying the previous one, and their handlers only
 * log. Rewarded video goes load, show, reward, then close: the close handler requests the next ad,
 * and it notifies the listener of an early close only when no reward arrived. SetListener must run
 * before rewarded events fire, because those handlers call _listener.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using GoogleMobileAds.Api;
using UnityEngine.UI;

public class AdsGoogleAdmobController : IAdsAdmob
{

    private static string _outputMessage = string.Empty;
    private BannerView _bannerView;
    private InterstitialAd _interstitial;
    /// <summary>
    /// Reference to the SDK's rewarded-video singleton, so the handlers subscribed in InitTypeAds
    /// serve every later load and show.
    /// </summary>
    private RewardBasedVideoAd _rewardBasedVideo;
    private float _deltaTime = 0.0f;
    /// <summary>
    /// Receives rewarded-video loaded, watched-to-end and closed-without-reward notices; it is only
    /// assigned through SetListener.
    /// </summary>
    private IAdsListener _listener;
    /// <summary>
    /// Set by the rewarded handler and read then reset by the close handler, so one show yields
    /// either a completion notice or a close notice, not both.
    /// </summary>
    private bool _watchEndVideo = false;
    public void SetListener(IAdsListener listener)
    {
        _listener = listener; 
    }

    public AdsGoogleAdmobController()
    {
        InitTypeAds();
    }
    /// <summary>
    /// Subscriptions use +=, so a second call would attach every rewarded handler again and each
    /// event would then notify the listener twice.
    /// </summary>
    public void InitTypeAds()
    {
        string appId = PlayerPrefs.GetString("AdmobAppId_String");
        MobileAds.SetiOSAppPauseOnBackground(true);
        Debug.Log("appId :" + appId);
        MobileAds.Initialize(appId);

        // Get singleton reward based video ad reference.
        this._rewardBasedVideo = RewardBasedVideoAd.Instance;
        this._rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
        this._rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
        this._rewardBasedVideo.OnAdOpening += this.HandleRewardBasedVideoOpened;
        this._rewardBasedVideo.OnAdStarted += this.HandleRewardBasedVideoStarted;
        this._rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
        this._rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
        this._rewardBasedVideo.OnAdLeavingApplication += this.HandleRewardBasedVideoLeftApplication;
    }

    /// <summary>
    /// Shared by all three formats; it registers the simulator as a test device.
    /// </summary>
    private AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder().AddTestDevice("SIMULATOR").Build();
    }

    //BannerView
    public void OnLoadedBannerGoogleAdmob(int possition)
    {
        string idBanner = PlayerPrefs.GetString("AdmobBannerId_String");
        // Destroying the old view first means only one native banner exists after each call; the
        // new view gets its own handler subscriptions below.
        if (this._bannerView != null)
        {
            this._bannerView.Destroy();
        }
        Debug.Log("OnLoadedBannerGoogleAdmob Id :" + idBanner);

        // Only 0 selects the top edge; any other value, such as 1 or -1, places the banner at the
        // bottom.
        if (possition == 0)
        {
            this._bannerView = new BannerView(idBanner, AdSize.SmartBanner, AdPosition.Top);
        }
        else
        {
            this._bannerView = new BannerView(idBanner, AdSize.SmartBanner, AdPosition.Bottom);
        }
        // Called when an ad request has successfully loaded.
        this._bannerView.OnAdLoaded += this.HandleAdLoaded;
        // Called when an ad request failed to load.
        this._bannerView.OnAdFailedToLoad += this.HandleAdFailedToLoad;
        // Called when an ad is clicked.
        this._bannerView.OnAdOpening += this.HandleAdOpened;
        // Called when the user returned from the app after an ad click.
        this._bannerView.OnAdClosed += this.HandleAdClosed;
        // Called when the ad click caused the user to leave the application.
        this._bannerView.OnAdLeavingApplication += this.HandleAdLeftApplication;
        // Load the banner with the request.
        this._bannerView.LoadAd(this.CreateAdRequest());

    }

    //--------------------------------------------------------------------------
    //  Interstitial
    public void OnRequestAdInterstitialGoogleAdmob()
    {
        string idInterstitial = PlayerPrefs.GetString("AdmobInterstitialId_String");
        // Same replace pattern as the banner: each request builds a new interstitial that can only
        // be shown once its load completes.
        if (_interstitial != null)
            _interstitial.Destroy();

        Debug.Log("AdmobInterstitialId :" + idInterstitial);
        this._interstitial = new InterstitialAd(idInterstitial);
        // Called when an ad request has successfully loaded.
        this._interstitial.OnAdLoaded += this.HandleInterstitialLoaded;
        // Called when an ad request failed to load.
        this._interstitial.OnAdFailedToLoad += this.HandleInterstitialFailedToLoad;
        // Called when an ad is shown.
        this._interstitial.OnAdOpening += this.HandleInterstitialOpened;
        // Called when the ad is closed.
        this._interstitial.OnAdClosed += this.HandleInterstitialClosed;
        // Called when the ad click caused the user to leave the application.
        this._interstitial.OnAdLeavingApplication += this.HandleInterstitialLeftApplication;
        // Load the interstitial with the request.
        this._interstitial.LoadAd(this.CreateAdRequest());
    }

    /// <summary>
    /// Requires OnRequestAdInterstitialGoogleAdmob to have run first; when the ad is not loaded yet
    /// it only prints and does not start a load.
    /// </summary>
    public void OnShowAdInterstitialGoogleAdmob()
    {
        if (this._interstitial.IsLoaded())
        {
            this._interstitial.Show();
        }
        else
        {
            MonoBehaviour.print("Interstitial is not ready yet");
        }
    }

    //--------------------------------------------------------------------------
    // RewardedVideo
    public void OnRequestAdRewardedGoogleAdmob()
    {
        string idRewardedVideo = PlayerPrefs.GetString("AdmobRewardedId_String");

        // An ad that is already loaded is kept, so repeated requests do not restart its load.
        if (this._rewardBasedVideo.IsLoaded())
            return;
        Debug.Log("OnRequestAdRewardedGoogleAdmob---->");

        Debug.Log("OnRequestAdRewardedGoogleAdmob Id :" + idRewardedVideo);
        // Load the rewarded video ad with the request.
        this._rewardBasedVideo.LoadAd(this.CreateAdRequest(), idRewardedVideo);

    }

    /// <summary>
    /// When nothing is loaded, a show call turns into a load request; the listener then hears
    /// OnRewardedAdsLoaded and can call show again.
    /// </summary>
    public void OnShowAdRewardedGoogleAdmob()
    {
        if (this._rewardBasedVideo.IsLoaded())
        {
            this._rewardBasedVideo.Show();
            return;
        }
        this.OnRequestAdRewardedGoogleAdmob();
    }

    

    #region Banner callback handlers
    public void HandleAdLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdLoaded event received");
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print("HandleFailedToReceiveAd event received with message: " + args.Message);
    }

    public void HandleAdOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdOpened event received");
    }

    public void HandleAdClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdClosed event received");
    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
    }
    #endregion

    #region Interstitial callback handlers
    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        Debug.Log("HandleInterstitialLoaded event received");
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("HandleInterstitialFailedToLoad event received with message: " + args.Message);
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        Debug.Log("HandleInterstitialOpened event received");
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        Debug.Log("HandleInterstitialClosed event received");
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
    }
    #endregion

    #region RewardedVideo callback handlers
    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        Debug.Log("HandleRewardBasedVideoLoaded event received");
        // Lets the caller know a rewarded ad is ready to show.
        this._listener.OnRewardedAdsLoaded();
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        Debug.Log("HandleRewardBasedVideoOpened event received");
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        Debug.Log("HandleRewardBasedVideoStarted event received");
    }

    /// <summary>
    /// The next ad is requested first, so one is loading whatever the outcome. Example: reward then
    /// close gives one OnWatchEndRewardedAds and resets the flag to false; close without reward
    /// gives only HandleRewardBasedVideoClosed.
    /// </summary>
    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        this.OnRequestAdRewardedGoogleAdmob();
        if (!_watchEndVideo)
        {
            this._listener.HandleRewardBasedVideoClosed();
        }
        else
            _watchEndVideo = false;

    }

    /// <summary>
    /// The close handler depends on this flag already being true when it runs.
    /// </summary>
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        this._watchEndVideo = true;
        this._listener.OnWatchEndRewardedAds();
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
    }
    #endregion


    /// <summary>
    /// The field still holds the destroyed view; the next banner load destroys it again and
    /// replaces it.
    /// </summary>
    public void DestroyBanner()
    {
        if (this._bannerView != null)
            this._bannerView.Destroy();
    }

}
