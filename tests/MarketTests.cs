using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The ball market and settings, driven through the start menu's buttons.
    /// </summary>
    public class MarketTests
    {
        static SJUserDataManager Data => SJUserDataManager.Instance;

        /// <summary>
        /// Throws unless exactly one ball has that id.
        /// </summary>
        static BallType Ball(int id) => MarketManager.Instance.Balls.Single(b => b.Id == id);

        static Mesh BallMesh() => TestHost.Get<MeshFilter>(Object.FindObjectOfType<BallController>(), "ballMesh").sharedMesh;

        static void OpenStore()
        {
            Assert.True(Program.Click("StoreButton"));
            Program.Frames(2);
        }

        [Fact]
        public void BoughtBallCostsItsPrice_AndIsSelected()
        {
            TestHost.StartGame();
            Data.Currency = 150;
            OpenStore();

            // Only ball 1 (price 100) is affordable, so its row holds the one active BuyButton.
            Assert.True(Program.Click("BuyButton"));
            Program.Frames(2);
            Assert.True(Program.Click("ConfirmButton"));

            Assert.Equal(50, Data.Currency);
            Assert.Equal(1, MarketManager.Instance.CurrentBall.Id);
            Assert.Same(Ball(1).Mesh, BallMesh());
        }

        [Fact]
        public void BallThePlayerCannotAffordAtConfirmStaysLocked()
        {
            TestHost.StartGame();
            Data.Currency = 150;
            OpenStore();
            Program.Click("BuyButton");
            Program.Frames(2);

            // Currency drops below the price between Buy and Confirm. Confirm checks again, so
            // nothing is taken and ball 0 stays selected.
            Data.Currency = 50;
            Assert.True(Program.Click("ConfirmButton"));

            Assert.Equal(MarketState.Buy, Ball(1).State);
            Assert.Equal(50, Data.Currency);
            Assert.Equal(0, MarketManager.Instance.CurrentBall.Id);
        }

        [Fact]
        public void WatchedVideosUnlockTheBallAtItsVideoPrice()
        {
            TestHost.StartGame();
            OpenStore();

            // Ball 3 takes 3 videos; each also gives 50.
            Program.Click("WatchButton");
            Program.Click("WatchButton");
            // After two videos ball 3 is still in the Watch state; the third unlocks it.
            Assert.Equal(MarketState.Watch, Ball(3).State);
            Assert.True(Program.Click("WatchButton"));

            Assert.Equal(3, MarketManager.Instance.CurrentBall.Id);
            Assert.Same(Ball(3).Mesh, BallMesh());
            // Three videos at 50 each make 150.
            Assert.Equal(150, Data.Currency);
        }

        [Fact]
        public void GameAppliesTheBallAndRoadMarketManagerHands_FirstDefaultThenTheStoredOnes()
        {
            string prefs = TestHost.StartWith("{}");
            var roadMaterial = TestHost.Get<Material>(GameManager.Instance, "roadMaterial");
            // Nothing chosen: the free ball and the ruby road.
            Assert.Equal(0, MarketManager.Instance.CurrentBall.Id);
            Assert.Same(Ball(0).Mesh, BallMesh());
            Assert.Same(MarketManager.Instance.RoadPatternMarketList[0].RoadTexture, roadMaterial.mainTexture);
            Data.SelectedBall = 2;
            Data.SelectedRoad = 1;
            // Quitting saves the selection into the prefs file that the second start reads.
            StandInHost.Quit();

            TestHost.StartGame(prefs);

            Assert.Equal(2, MarketManager.Instance.CurrentBall.Id);
            Assert.Same(Ball(2).Mesh, BallMesh());
            Assert.Equal(1, MarketManager.Instance.CurrentRoad.Id);
            Assert.Same(MarketManager.Instance.CurrentRoad.RoadTexture, roadMaterial.mainTexture);
            // Removed so that no later start picks up this selection.
            File.Delete(prefs);
        }

        [Fact]
        public void MusicSettingSurvivesASceneLoad()
        {
            TestHost.StartGame();
            Program.Click("SettingsPanelButton");
            TestHost.Seconds(0.5f);
            Assert.True(Program.Click("MusicButton"));

            SJLoadingManager.Instance.LoadScene("GameScene");
            Program.Frames(2);

            Assert.True(SoundManager.Mute);
            // Muted music shows as listener volume 0 after the load.
            Assert.Equal(0f, AudioListener.volume);
        }
    }
}
