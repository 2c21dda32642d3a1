/*
 * Defines ball assets as ScriptableObjects whose market state is computed on every read rather
 * than stored. Selection comes from SJUserDataManager.SelectedBall, and unlock and video progress
 * come from PlayerPrefs keys built from Id. State checks for selected first, then unlocked, and
 * otherwise maps UnlockType to the action needed to obtain the ball.
 */
using UnityEngine;

public enum MarketState
{
	Selected,
	Unlocked,
	Buy,
	Watch,
	FollowBelvotec,
	FollowRuby,
}

public class BallType : ScriptableObject
{
	public Sprite MarketIcon;

	public Mesh Mesh;

	public int Price;
	public int VideoWatchPrice;

	public int Id;
	
	public UnlockType UnlockType;

	public MarketState State
	{
		get{
			// A SelectedBall of -1 means nothing has been chosen yet; in that case any Free ball
			// counts as selected.
			if (SJUserDataManager.Instance.SelectedBall == Id || 
				(SJUserDataManager.Instance.SelectedBall == -1 && UnlockType == UnlockType.Free) )
			{
				return MarketState.Selected;
			}
			else if (IsUnlocked)
			{
				return MarketState.Unlocked;
			}
			else
			{
				switch (UnlockType) 
				{
				case UnlockType.Ruby:
					return MarketState.Buy;
				case UnlockType.Video:
					return MarketState.Watch;
				case UnlockType.FollowBelvotec:
					return MarketState.FollowBelvotec;
				case UnlockType.FollowRuby:
					return MarketState.FollowRuby;
				default:
					Debug.LogError("Unknown state in BallType.State, assuming it is unlocked...");
					return MarketState.Unlocked;
				}
			}

		}
	}

	

	/// <summary>
	/// Keys embed Id, so Id 4 uses UnlockedBall4 and WatchedBall4, and two assets sharing an Id
	/// share their progress.
	/// </summary>
	string unlockedKey{ get { return string.Format ("UnlockedBall{0}", Id.ToString ()); } }
	string watchedVideosKey{ get { return string.Format ("WatchedBall{0}", Id.ToString ()); } }

	public bool IsUnlocked
	{
		// Free balls count as unlocked without any stored key.
		get{ return (UnlockType == UnlockType.Free || PlayerPrefs.GetInt(unlockedKey, 0) == 1);}
	}

	public bool CanAfford
	{
        get { return Price <= Mathf.RoundToInt((float)SJUserDataManager.Instance.Currency); }
	}

	public int WatchedVideos
	{
		get
		{
			return PlayerPrefs.GetInt (watchedVideosKey, 0);
		}
		set
		{
			PlayerPrefs.SetInt (watchedVideosKey, value);
		}
	}
		

	public void UnlockBall()
	{
		PlayerPrefs.SetInt (unlockedKey, 1);
	}
}
