/*
 * Wraps Unity's Social API: it signs in the local user, records whether that worked and posts
 * scores to a leaderboard chosen by platform. A score is posted only after a successful sign-in;
 * otherwise it is dropped.
 */
using UnityEngine;
using GarnoNo;
using UnityEngine.SocialPlatforms;

public class GameServicesManager : MonoSingleton<GameServicesManager>
{

    public string LeaderboardIdIOS = "YOUR_IOS_LEADERBOARD_ID";

    public string LeaderboardIdAndroid = "YOUR_ANDROID_LEADERBOARD_ID";

    public bool IsLoginSuccessful
    {
        get; set;
    }

    void Start()
    {
        AuthenticateUser();
    }

    public override void Init()
    {
        AuthenticateUser();
    }

    string leaderboardId
    {
        get
        {
            // iPhone builds use the iOS id; every other platform uses the Android one.
            return Application.platform == RuntimePlatform.IPhonePlayer ? LeaderboardIdIOS : LeaderboardIdAndroid;
        }
    }

    void AuthenticateUser()
    {
        Social.localUser.Authenticate((bool success) => {
            IsLoginSuccessful = success;
        });
    }

    public void PostScoreOnLeaderBoard(int myScore){

        if(IsLoginSuccessful)
        {
			Debug.Log("REPORT SCORE");
			Social.ReportScore(myScore, leaderboardId, (success) => {
			});
        }
            
    }

    public void ShowLeaderboard(){
        Social.ShowLeaderboardUI();
    }
}
