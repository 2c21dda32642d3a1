/*
 * Plays GameScene through Program input (Tap, Drag, Click, Run) and TestHost timing helpers, and
 * reads results from GameManager, BallController, SJUserDataManager, RoadFactory and named UI
 * objects. StartWith takes starting prefs as JSON with int and string sections, which set the road
 * level, high score, currency, game count and review counter each test needs. SteerUntil and
 * WaitUntil take a condition and an upper limit and return whether it came true, and most waits
 * assert on that result. DieOnNextRing ends a run on purpose by parking the ball on the rim of the
 * coming ring.
 */
using System.Linq;
using Example;
using GarnoNo;
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The jobs of GameScene as the example builds and runs it.
    /// </summary>
    public class GameSceneTests
    {
        /// <summary>
        /// Looked up on every use, so they follow the new objects after a restart or relaunch.
        /// </summary>
        static GameManager Game => GameManager.Instance;
        static BallController Ball => Object.FindObjectOfType<BallController>();
        static SJUserDataManager Data => SJUserDataManager.Instance;

        static string Text(string name)
        {
            // Last picks the latest listed object when several share a name.
            return StandInHost.SceneObjects.Last(o => o.name == name).GetComponent<TextMeshProUGUI>().text;
        }

        static bool Active(string name)
        {
            // True when any object of that name is active in the hierarchy, so a hidden parent
            // makes it false.
            return StandInHost.SceneObjects.Any(o => o.name == name && o.activeInHierarchy);
        }

        static void DieOnNextRing()
        {
            // Holding the ball on a ring's rim pops it when the ring comes.
            Assert.True(TestHost.WaitUntil(() => Ball.IsDead || Object.FindObjectsOfType<CircleRingHandler>()
                .Any(r => Vector3.Dot(r.transform.position - Ball.transform.position, Ball.transform.forward) is > 2 and < 4), 20));
            // The dot product with the ball's forward gives each ring's distance ahead. The wait
            // above stops once a ring is 2 to 4 units ahead, and here the nearest ring with a
            // positive distance is chosen.
            var ring = Object.FindObjectsOfType<CircleRingHandler>()
                .OrderBy(r => Vector3.Dot(r.transform.position - Ball.transform.position, Ball.transform.forward)).First(r => Vector3.Dot(r.transform.position - Ball.transform.position, Ball.transform.forward) > 0);
            var side = TestHost.Get<Transform>(Ball, "ballSideControl");
            // Setting the side control to the ring's x plus 1.3 moves the ball off the ring's
            // centre, so it meets the ring instead of passing through the middle.
            side.localPosition = new Vector3(ring.transform.localPosition.x + 1.3f, 0, 0);
            // The ring must reach the ball and pop it within 3.
            Assert.True(TestHost.WaitUntil(() => Ball.IsDead, 3));
        }

        [Fact]
        public void StartMenuShowsHighScoreAndRoad_TapStartsTheRun()
        {
            // RoadLevel 1 shows as Road 2, which is the stored level plus one, and HighScore is
            // stored as a string.
            TestHost.StartWith("{\"int\": {\"RoadLevel\": 1}, \"string\": {\"HighScore\": \"42\"}}");
            Assert.Equal("42", Text("HighScore"));
            Assert.Equal("Road 2", Text("Road"));
            var rings = Object.FindObjectsOfType<CirclePoolable>();
            Assert.NotEmpty(rings);
            // Rings sit at zero scale before the run and must grow to one after the tap.
            Assert.All(rings, r => Assert.Equal(Vector3.zero, r.transform.localScale));
            var start = Ball.transform.position;

            Program.Tap();
            TestHost.Seconds(2);

            Assert.True(Game.IsGameStarted);
            // The start menu must fade to alpha 0 within the two seconds.
            Assert.Equal(0f, StandInHost.SceneObjects.First(o => o.name == "StartMenu").GetComponent<CanvasGroup>().alpha, 2);
            Assert.Equal(Vector3.one, rings[0].transform.localScale);
            // More than 5 units travelled shows the ball is running.
            Assert.True((Ball.transform.position - start).magnitude > 5);
        }

        [Fact]
        public void SteeringThroughCentresScoresPerfects_ByStreakAndRoad()
        {
            TestHost.StartWith("{\"int\": {\"RoadLevel\": 1}}");
            Program.Tap();

            // Keeps the ball through ring centres until the streak reaches four.
            Assert.True(TestHost.SteerUntil(() => Game.perfectPoints == 4, 40));

            // Road 2: perfects 1 to 3 give 1 × 2, the 4th gives 2 × 2.
            Assert.Equal(10, Game.Score);
            // 1 × 2 three times plus 2 × 2 gives 6 + 4 = 10, which also appears as text.
            Assert.Equal("10", Text("Score"));
            Assert.Equal("Perfect x4", Text("PerfectText"));
            // Scoring also moves the top bar's progress above 0.1.
            Assert.True(TestHost.Get<TopBarHandler>(Game, "topBarHandler").BarT > 0.1f);
        }

        [Fact]
        public void RingPassedWide_BreaksAndResetsTheStreak()
        {
            TestHost.StartGame();
            Program.Tap();
            Assert.True(TestHost.SteerUntil(() => Game.perfectPoints == 1, 20));
            TestHost.Seconds(0.5f);

            // Dragging half a screen width moves the ball off the centre, so the next ring is
            // passed wide.
            Program.Drag(Screen.width * 0.5f);
            Assert.True(TestHost.WaitUntil(() => Game.perfectPoints == 0, 10));

            // A wide pass breaks the ring without killing the ball, unlike the rim hit in
            // DieOnNextRing.
            Assert.False(Ball.IsDead);
            // A broken ring keeps its sphere: the ball never reached the centre.
            Assert.Contains(Object.FindObjectsOfType<CirclePoolable>(),
                r => r.IsSphereActive() && !TestHost.Get<MeshRenderer>(r, "torusRenderer").enabled);
        }

        [Fact]
        public void RimHit_PopsTheBall_GameOverInterstitialAndLeaderboard()
        {
            TestHost.StartGame();
            Program.Tap();
            TestHost.SteerUntil(() => Game.Score > 0, 20);
            // On iOS the score goes to the iOS leaderboard.
            StandInHost.SetPlatform(RuntimePlatform.IPhonePlayer);
            string log = TestHost.Log(() =>
            {
                DieOnNextRing();
                TestHost.Seconds(1);
                Social.ShowLeaderboardUI();
            });
            // Restores Android so that later tests do not run as iPhone.
            StandInHost.SetPlatform(RuntimePlatform.Android);

            Assert.True(Active("GameOver"));
            Assert.Contains("[ads] interstitial shown", log);
            // The regex needs the run's score as a whole number after the leaderboard id, so a
            // score of 7 matches "... 7" but not "... 17".
            Assert.Matches("leaderboard YOUR_IOS_LEADERBOARD_ID: .*\\b" + Game.Score + "\\b", log);
        }

        [Fact]
        public void GameOverBeforeAnySection_ShowsEndPanel_TapRestartsAtZero()
        {
            TestHost.StartGame();
            Program.Tap();
            TestHost.SteerUntil(() => Game.Score > 0, 20);
            int score = Game.Score;
            DieOnNextRing();
            TestHost.Seconds(1);

            // With no section passed, the game goes straight to the end panel and offers no
            // continue.
            Assert.True(Active("EndGamePanel"));
            Assert.False(Active("ContinuePanel"));
            Assert.Equal(score.ToString(), Text("EndScore"));
            // The end high score equals this run's score, because StartGame starts with no higher
            // one.
            Assert.Equal(score.ToString(), Text("EndHighScore"));
            // Expects text such as "%35 Completed", with the percent sign first.
            Assert.Matches("%[0-9]+ Completed", Text("EndPercentage"));

            Program.Tap();
            TestHost.Seconds(0.5f);
            Assert.False(Game.IsGameStarted);
            Assert.Equal(0, Game.Score);
            // After the tap, the start menu shows the new best and the run is reset to a score of
            // 0.
            Assert.Equal(score.ToString(), Text("HighScore"));
        }

        [Fact]
        public void AfterAPassedSection_ContinuePlaysAVideoAndRevives_TapResumes()
        {
            // Road level 3 is Road 4, whose segments end in a bonus. The wait needs a passed
            // segment and no bonus in progress before the death, so the continue offer appears.
            TestHost.StartWith("{\"int\": {\"RoadLevel\": 3}}");
            Program.Tap();
            Assert.True(TestHost.SteerUntil(() => RoadFactory.Instance.PassedLevel != null && !Game.IsBonusInProgress, 60));
            TestHost.Seconds(2);
            DieOnNextRing();
            TestHost.Seconds(1);
            Assert.True(Active("ContinuePanel"));

            string log = TestHost.Log(() => Program.Click("ContinueButton"));
            TestHost.Seconds(2);

            Assert.Contains("rewarded video shown", log);
            Assert.False(Ball.IsDead);
            // The rewarded video revives the ball, but the run waits for a tap before it moves on.
            Assert.True(Game.IsContinueWaiting);
            Program.Tap();
            Assert.True(Game.IsContinueStarted);
            // Scoring a perfect after the resume shows that play really goes on.
            Assert.True(TestHost.SteerUntil(() => Game.perfectPoints > 0, 20));

            // Shown again, the panel counts down afresh.
            var panel = StandInHost.SceneObjects.First(o => o.name == "ContinuePanel").GetComponent<ContinuePanel>();
            panel.Show(50);
            TestHost.Seconds(1.5f);
            Assert.True(Active("ContinuePanel"));
            // A fill between 0.05 and 0.95 after 1.5 seconds means the ring is neither left full
            // nor already run out from the first showing.
            Assert.InRange(TestHost.Get<UnityEngine.UI.Image>(panel, "countdownRing").fillAmount, 0.05f, 0.95f);
        }

        [Fact]
        public void ContinueDeclined_ShowsEndPanel_WhoseExtraGemsGive100()
        {
            // The fourth game offers extra gems.
            TestHost.StartWith("{\"int\": {\"RoadLevel\": 3, \"GameCountKey\": 3}}");
            Program.Tap();
            Assert.True(TestHost.SteerUntil(() => RoadFactory.Instance.PassedLevel != null && !Game.IsBonusInProgress, 60));
            TestHost.Seconds(2);
            DieOnNextRing();
            TestHost.Seconds(1);

            // Declining the continue leads to the end panel, where this game offers the extra gems
            // button.
            Program.Click("NoThanksButton");
            TestHost.Seconds(1);
            Assert.True(Active("EndGamePanel"));
            double currency = Data.Currency;
            Program.Click("ExtraGemsButton");
            TestHost.Seconds(1);

            Assert.Equal(currency + 100, Data.Currency);
        }

        [Fact]
        public void FirstRoads_EndInTheDiveOntoThePlatform_AndTapGoesOnWithTheScore()
        {
            TestHost.StartGame();
            Program.Tap();
            // Starting from road 0, the run ends at the LevelFinish platform.
            Assert.True(TestHost.SteerUntil(() => Active("LevelFinish"), 40));
            int score = Game.Score;

            Assert.Equal("Road 1", Text("LevelText"));
            Assert.True(score >= 100);
            // Either 10 or 25 gems are accepted as the reward for finishing the road.
            Assert.Contains(Data.Currency, new double[] { 10, 25 });
            Assert.Equal(1, Data.RoadLevel);
            // Time runs at normal speed on the platform.
            Assert.Equal(1f, Time.timeScale);

            TestHost.Seconds(3);
            Program.Tap();
            TestHost.Seconds(0.5f);
            Assert.Equal("Road 2", Text("Road"));
            // Going on into Road 2 keeps the score instead of resetting it.
            Assert.Equal(score, Game.Score);
        }

        [Fact]
        public void FromRoadFour_ASegmentEndsInTheBonusLeap_ThenANewSegment()
        {
            TestHost.StartWith("{\"int\": {\"RoadLevel\": 3}}");
            Program.Tap();
            // Road 4's first segment ends in the bonus leap.
            Assert.True(TestHost.SteerUntil(() => Game.IsBonusInProgress, 40));
            var first = RoadFactory.Instance.CurrentLevel;
            // The bonus holds exactly the configured BonusRingAmount rings.
            Assert.Equal(GameManager.Instance.Settings.BonusRingAmount, RoadFactory.Instance.GetBonusRings().Count);

            int perfects = Game.perfectPoints;
            Assert.True(TestHost.SteerUntil(() => !Game.IsBonusInProgress, 10));
            Assert.True(TestHost.WaitUntil(() => RoadFactory.Instance.PassedLevel == first, 5));
            // Bonus rings add to the perfect streak, and once the bonus ends the first segment
            // counts as passed.
            Assert.True(Game.perfectPoints > perfects);

            // Rings collected: the next segment is the short final one, ending at the platform.
            Assert.True(TestHost.SteerUntil(() => Active("LevelFinish"), 60));
            Assert.True(RoadFactory.Instance.CurrentLevel.IsShort);
            // The short final segment still belongs to Road 4.
            Assert.Equal("Road 4", Text("LevelText"));
        }

        [Fact]
        public void Store_CannotAffordShakesTheRow_FollowOpensTheLinkAndUnlocks()
        {
            TestHost.StartGame();
            Program.Click("StoreButton");
            TestHost.Seconds(0.5f);
            // The row is the button's grandparent, which is the transform the shake rotates.
            var row = StandInHost.SceneObjects.First(o => o.name == "CannotAffordButton" && o.activeInHierarchy).transform.parent.parent;

            Program.Click("CannotAffordButton 1");
            bool shook = false;
            // Checked on each of 15 frames, because the shake may be back at identity rotation by
            // the last frame.
            for (int frame = 0; frame < 15; frame++)
            {
                Program.Frames(1);
                shook |= row.localRotation != Quaternion.identity;
            }
            Assert.True(shook);

            string log = TestHost.Log(() => Program.Click("FollowBelvotecButton"));
            TestHost.Seconds(3);
            // Following opens an https link and, after three seconds, makes ball 4 the current
            // ball.
            Assert.Contains("OpenURL: https://", log);
            Assert.Equal(4, MarketManager.Instance.CurrentBall.Id);
        }

        [Fact]
        public void StartMenuButtons_Settings_Leaderboard_NoAds_AndKeyP()
        {
            TestHost.StartGame();
            Program.Click("SettingsButton");
            TestHost.Seconds(0.5f);
            Program.Click("SoundToggle");
            Program.Click("VibrationToggle");
            // The settings panel's toggles mute sound and turn haptics off, and the other panel's
            // buttons turn both back on.
            Assert.True(SoundManager.Mute);
            Assert.True(GarnoNo.Haptic.RubyHapticManager.IsDisabled);
            Program.Click("CloseSettingsButton");

            Program.Click("SettingsPanelButton");
            TestHost.Seconds(0.5f);
            Program.Click("MusicButton");
            Program.Click("HapticButton");
            Assert.False(SoundManager.Mute);
            Assert.False(GarnoNo.Haptic.RubyHapticManager.IsDisabled);

            string log = TestHost.Log(() =>
            {
                Program.Click("LeaderboardButton");
                Program.Click("NoAdsButton");
                Program.Run("key P");
            });
            Assert.Contains("[social] leaderboard", log);
            // The no-ads purchase is not approved here, so a decline is logged and RemoveAds stays
            // 0.
            Assert.Contains("declined", log);
            Assert.Equal(0, PlayerPrefs.GetInt("RemoveAds", 0));
            Assert.Equal(500, Data.Currency);
        }

        [Fact]
        public void ReviewPrompt_ComesEveryFewGames_OkOpensTheStoreLink()
        {
            // ShowCount starts at 2, so this game's death brings up the rating popup.
            TestHost.StartWith("{\"int\": {\"ShowCount\": 2}}");
            Program.Tap();
            DieOnNextRing();
            TestHost.Seconds(1);
            Assert.True(Active("PopupRating(Clone)"));

            string log = TestHost.Log(() => Program.Click("RateButton"));
            Assert.Contains("OpenURL: market://details?id=", log);
            // Rating opens the market link and stores Rated as 1.
            Assert.Equal(1, PlayerPrefs.GetInt("Rated", 0));
        }

        [Fact]
        public void ConsentBanner_TapDialogAccept_BannerGoesAndElementsMoveBack()
        {
            TestHost.StartGame();
            var store = StandInHost.SceneObjects.First(o => o.name == "StoreButton").GetComponent<RectTransform>();
            // While the consent banner shows, the store button sits 75 lower, and accepting moves
            // it back to 0.
            Assert.Equal(-75f, store.anchoredPosition.y, 3);

            Program.Click("ConsentBannerButton");
            TestHost.Seconds(0.5f);
            Program.Click("AcceptButton");
            TestHost.Seconds(0.5f);

            Assert.False(Active("ConsentBanner"));
            Assert.Equal(0f, store.anchoredPosition.y, 3);
            Assert.True(CustomConsentDialogManager.Instance.FullConsent);
        }

        [Fact]
        public void AfterQuit_ANewLaunchKeepsRoadScoresCurrencyBallAndSettings()
        {
            // Starts on road 2 with a best of 77 and 150 currency, and buying ball 1 leaves 50, so
            // it costs 100.
            string prefs = TestHost.StartWith("{\"int\": {\"RoadLevel\": 2}, \"string\": {\"HighScore\": \"77\", \"Currency\": \"150\"}}");
            Program.Click("StoreButton");
            TestHost.Seconds(0.5f);
            Program.Click("BuyButton 1");
            TestHost.Seconds(0.5f);
            Program.Click("ConfirmButton");
            Program.Click("SettingsPanelButton");
            TestHost.Seconds(0.5f);
            Program.Click("MusicButton");
            int ball = MarketManager.Instance.CurrentBall.Id;
            // Running quit and then Program.Start with the same prefs file acts as the next
            // launch.
            Program.Run("quit");

            Program.Start(prefs);
            Assert.Equal(2, Data.RoadLevel);
            Assert.Equal("77", Text("HighScore"));
            Assert.Equal(50, Data.Currency);
            // A non-zero id shows the purchase changed the ball, so the match after relaunch
            // cannot be met by id 0.
            Assert.NotEqual(0, ball);
            Assert.Equal(ball, MarketManager.Instance.CurrentBall.Id);
            Assert.True(SoundManager.Mute);
        }
    }
}
