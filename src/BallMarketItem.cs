/*
 * Drives one pooled market tile for a ball. Initialize stores the BallType, and RefreshUI shows
 * the objects that match details.State, along with the price, the videos still to watch, or a gift
 * icon. Clicks are routed by state: unlocked tiles select the ball, buy tiles open a confirmation
 * popup, watch tiles request a rewarded ad, and follow tiles open a page and unlock after a short
 * delay. Every unlock path ends in OnUnlockedClick, which calls Market.RefreshMarket, so Market
 * must be assigned before any of these clicks.
 */
using System.Collections;
using GoogleMobileAds.Api;
using GarnoNo;
using GarnoNo.Popup;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class BallMarketItem : PoolableObject {
	[SerializeField]
	private GameObject selectedObj;
	[SerializeField]
	private GameObject unlockedObj;
	[SerializeField]
	private GameObject buyObj;
	[SerializeField]
	private GameObject cannotAffordObj;
	[SerializeField]
	private GameObject watchObj;
    [SerializeField]
	private GameObject followBelvotecObj;
	[SerializeField]
	private GameObject followRubyObj;

	[SerializeField]
	private CanvasGroup rubyGroup;
	[SerializeField]
	private Button buyButton;
	[SerializeField]
	private Image ballIcon;
	[SerializeField]
	private Image disableFilter;
	[SerializeField]
	private TextMeshProUGUI rubyAmountText;
    [SerializeField]
    private TextMeshProUGUI videoAmountText;

	[SerializeField]
	private Sprite giftSprite;

    [SerializeField]
	private MarketBallItemImageController imageHandler;


	/// <summary>
	/// Set only by Initialize; every refresh and click reads it, so Initialize must run before
	/// anything else.
	/// </summary>
	private BallType details;

	[SerializeField]
	private PopupConfirmation confirmationTemplate;

	public PopupMarket Market { get; set; }

	private MarketState previousState;

    /// <summary>
    /// Toggled by AddEventsHandler and RemoveEvents, so a repeated RemoveEvents call returns early.
    /// </summary>
    bool isEventsAdded = false;


    public void Initialize(BallType setup)
	{
		details = setup;

		RefreshUI (true);
	}

	public void RefreshUI(bool isInitial = false)
	{
		RefreshElements ();

        previousState = details.State;
	}

    private void RefreshElements()
    {
        // Everything is hidden and reset first, so moving from one state to another leaves no
        // stale element visible; the switch below enables only what the current state needs.
        selectedObj.SetActive (false);
        unlockedObj.SetActive (false);
        buyObj.SetActive (false);
        cannotAffordObj.SetActive (false);
        watchObj.SetActive (false);
        followBelvotecObj.SetActive (false);
        followRubyObj.SetActive (false);

        rubyGroup.alpha = 1;
        rubyGroup.gameObject.SetActive (false);
        buyButton.interactable = true;
        disableFilter.gameObject.SetActive (false);

        var icon = details.MarketIcon;
        var obtainedBall = false;
        
        switch (details.State)
        {
            case MarketState.Selected:
                selectedObj.SetActive (true);
                break;
            case MarketState.Unlocked:
                unlockedObj.SetActive (true);
                break;
            case MarketState.Buy:
                rubyGroup.gameObject.SetActive (true);
                rubyAmountText.text = details.Price.ToString();

                // For example, a price of 100 against a currency of 80 shows the cannot-afford
                // object and the disable filter instead of the buy object.
                if (details.Price > SJUserDataManager.Instance.Currency)
                {
                    cannotAffordObj.SetActive (true);
                    disableFilter.gameObject.SetActive (true);
                }
                else
                {
                    buyObj.SetActive (true);
                }
                break;
            case MarketState.Watch:
                watchObj.SetActive (true);
                // Shows the videos still needed; for example, a VideoWatchPrice of 3 with 1
                // watched displays x2.
                videoAmountText.text = string.Format ("x{0}", (details.VideoWatchPrice - details.WatchedVideos).ToString ());
                break;
            case MarketState.FollowBelvotec:
                followBelvotecObj.SetActive (true);
                // Follow tiles swap the ball icon for the gift sprite and start the image
                // animation below; every other state stops it.
                icon = giftSprite;
                obtainedBall = true;
                break;
            case MarketState.FollowRuby:
                followRubyObj.SetActive (true);
                icon = giftSprite;
                obtainedBall = true;
                break;
        }

        ballIcon.sprite = icon;

        if (obtainedBall)
        {
            imageHandler.StartAnimation ();
        }else
        {
            imageHandler.StopAnimation ();
        }
    }


	public void OnUnlockedClick()
	{
		// The whole market is refreshed rather than this tile alone, because each tile's Selected
		// state comes from the single global SelectedBall value.
		MarketManager.Instance.SelectBall (details.Id);
        RefreshMarket();
	}

	public void OnBuyClick()
	{
		// A new popup instance is created from the template on each click; OnBuy runs only when
		// the user confirms.
		var popup = Instantiate(confirmationTemplate);
		popup.Icon = details.MarketIcon;
        popup.Price = details.Price;
		popup.OnConfirm += OnBuy;

		PopupManager.Instance.Show (popup);
		popup.Init ();

		

	}

	private void OnBuy()
	{
        // Affordability is checked again at confirm time, with currency rounded to an int; if it
        // no longer covers the price, nothing happens.
        int curr = Mathf.RoundToInt((float)SJUserDataManager.Instance.Currency);
        if (details.Price <= curr)
        {
            // The debit comes before the unlock is saved, and OnUnlockedClick then selects the
            // newly unlocked ball.
            SJUserDataManager.Instance.Currency -= details.Price;
            PlayUnlockSound();
            details.UnlockBall();
            OnUnlockedClick();
        }
    }

	public void OnWatchClick()
	{
        
		Debug.Log ("Show Rewarded---->");
		// OnVideoRewarded is passed as the reward callback; nothing changes until it fires.
		ReklamScript.RewardedReklamGoster(new ReklamScript.RewardedVideoOdul(OnVideoRewarded));
	}

	public void OnVideoRewarded(GoogleMobileAds.Api.Reward odul)
    {

        // Each reward grants 50 currency and one watched video; with a VideoWatchPrice of 3, the
        // third reward unlocks and selects the ball.
        SJUserDataManager.Instance.Currency += 50;
        details.WatchedVideos++;
		if (details.WatchedVideos >= details.VideoWatchPrice) 
		{
			PlayUnlockSound();
			details.UnlockBall(); 
			OnUnlockedClick();
		}
        RefreshUI (); 
        RemoveEvents();

    }


	public void OnFollowBelvotecClick()
	{
		Application.OpenURL("https://www.facebook.com/ExampleStudio-000000000000000");
		// The coroutine unlocks and selects the ball 0.2 seconds after the page is opened.
		StartCoroutine(GiveInstagramRewardCoroutine());
	}


	public void OnFollowRubyClick()
	{
		Application.OpenURL("https://www.facebook.com/ExampleStudio-000000000000000");
		StartCoroutine(GiveInstagramRewardCoroutine());
	}

	public void OnCannotAffordClick()
	{
		SoundManager.PlaySound(AudioTypes.MenuError);

		// Shakes the tile's z rotation by 10 over 0.3 seconds as refusal feedback.
		GarnoNo.iTween.ShakeRotation(gameObject, GarnoNo.iTween.Hash("z", 10f, "time", 0.3f, "easetype", iTween.EaseType.linear));
	}

    private IEnumerator GiveInstagramRewardCoroutine()
    {
		yield return new WaitForSeconds (0.2f);

		PlayUnlockSound();

        details.UnlockBall();
		OnUnlockedClick();
    }


	private void RefreshMarket()
	{
		Market.RefreshMarket ();
	}

	public override void CleanUp()
	{
	}

	public override void Init()
	{
	}
    public void AddEventsHandler()
    {
        isEventsAdded = true;
    }
    public void RemoveEvents()
    {

        if (!isEventsAdded)
        {
            return;
        }
        isEventsAdded = false;

    }

    void OnRewardedVideoFailedToPlayEvent(string adUnitId, string error)
    {
        RemoveEvents();
    }

    void OnRewardedVideoClosedEvent()
    {
        RemoveEvents();
    }

    /// <summary>
    /// Same counting and unlock as OnVideoRewarded, but without the 50 currency grant.
    /// </summary>
    void OnRewardedVideoReceivedRewardEvent()
    {
        details.WatchedVideos++;
        if (details.WatchedVideos >= details.VideoWatchPrice)
        {
            PlayUnlockSound();
            details.UnlockBall();
            OnUnlockedClick();
        }
        RefreshUI();
        RemoveEvents();
    }

    private void PlayUnlockSound()
    {
        SoundManager.PlaySound(AudioTypes.ButtonClick, 2f);
        SoundManager.PlaySound(AudioTypes.CollectRubyFinal, 1f);
        SoundManager.PlaySound(AudioTypes.Reward, 1f);
    }
}
