using GarnoNo;
using UnityEngine;

#if UNITY_IOS
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.Apple.ReplayKit;
#endif

using UnityEngine.Events;

public class GameCenterManager : MonoSingleton<GameCenterManager>
{
	public bool IsLoginSuccessful { get; set; }

	public string LeaderboardIdIOS = "YOUR_IOS_LEADERBOARD_ID";

	public string LeaderboardIdAndroid = "YOUR_ANDROID_LEADERBOARD_ID";

	private string leaderboardId
	{ get {return LeaderboardIdAndroid;} }

	public override void Init()
	{
		AuthenticateUser();
	}

	void AuthenticateUser()
	{
	}

	public void PostScoreOnLeaderBoard(int myScore)
	{
	}

	public void ShowLeaderboard()
	{
	}
}
