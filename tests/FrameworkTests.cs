/*
 * Exercises framework pieces in a running game: MonoSingleton lookup and its behaviour across a
 * scene reload, ObjectPooler reuse, UpgradeUserDetail pricing and stored level, user data and
 * consent kept across a quit, and popup fading. The relaunch tests take a prefs file path from
 * TestHost.StartWith, pass it back to TestHost.StartGame after StandInHost.Quit, and delete the
 * file at the end.
 */
using System.IO;
using System.Linq;
using Example;
using GarnoNo;
using GarnoNo.Popup;
using GarnoNo.Upgrade;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The maker's framework: singletons, the pool, upgrades, saved data and the consent dialog.
    /// </summary>
    public class FrameworkTests
    {
        [Fact]
        public void SingletonTakesTheScenesInstance_AndAReloadTheNewOne()
        {
            TestHost.StartGame();
            var data = MonoSingleton<RGUserDataManager>.Instance;
            // The base-typed singleton returns the SJUserDataManager object found in the scene.
            Assert.IsType<SJUserDataManager>(data);
            Assert.IsType<SJLoadingManager>(MonoSingleton<LoadingManager>.Instance);
            var game = GameManager.Instance;
            var upgrades = UpgradeManager.Instance;
            Assert.Same(upgrades, UpgradeManager.Instance);

            SJLoadingManager.Instance.LoadScene("GameScene");
            // Two frames let the scene load finish before the singletons are read again.
            Program.Frames(2);

            Assert.NotSame(game, GameManager.Instance);
            // The cached GameManager must follow the new scene's object rather than keep the old
            // one.
            Assert.Same(Object.FindObjectOfType<GameManager>(), GameManager.Instance);
            // The user data lives on; the reloaded scene's copy removes itself.
            Assert.Same(data, RGUserDataManager.Instance);
            Assert.Single(Object.FindObjectsOfType<RGUserDataManager>());
        }

        [Fact]
        public void PoolHandsOutADeactivatedObjectAgain()
        {
            TestHost.StartGame();
            var pooler = ObjectPooler.Instance;
            var first = pooler.GetPooledObject<SoundObject>();
            // Nothing is released between the two calls, so the pool must hand out a second
            // object.
            Assert.NotSame(first, pooler.GetPooledObject<SoundObject>());

            first.Deactivate();

            // Deactivating puts the object back in the pool, and the next request reuses it and
            // reactivates it.
            Assert.Same(first, pooler.GetPooledObject<SoundObject>());
            Assert.True(first.gameObject.activeSelf);
        }

        [Fact]
        public void UpgradePriceGrowsPerLevel_UntilComplete_AndTheLevelIsKept()
        {
            // Runs before Init so that saved state from other tests does not feed into the first
            // price.
            StandInHost.Reset();
            var setup = new UpgradeInfo { Key = "Speed", BasePrice = 100, PriceMultiplier = 1.5, MaxLevel = 3 };
            var upgrade = new UpgradeUserDetail { Setup = setup };
            upgrade.Init();
            Assert.Equal(100, upgrade.GetCurrentPrice());

            upgrade.CurrentLevel = 2;
            // The expected prices fit BasePrice × PriceMultiplier^level: 100 × 1.5^0 = 100 at the
            // start, and 100 × 1.5 × 1.5 = 225 at level 2.
            Assert.Equal(225, upgrade.GetCurrentPrice());
            Assert.False(upgrade.IsCompleted());
            upgrade.CurrentLevel = 3;
            // Reaching MaxLevel 3 marks it complete.
            Assert.True(upgrade.IsCompleted());

            var loaded = new UpgradeUserDetail { Setup = setup };
            loaded.Init();
            // A fresh detail with the same setup loads level 3, so setting CurrentLevel on the
            // first one stored it.
            Assert.Equal(3, loaded.CurrentLevel);
        }

        [Fact]
        public void CurrencyAndBestScoreAreKeptForTheNextLaunch()
        {
            string prefs = TestHost.StartWith("{}");
            var data = RGUserDataManager.Instance;
            data.AddNewScore(50);
            // The lower 30 must not replace the best score of 50.
            data.AddNewScore(30);
            data.Currency += 120.5;
            data.Currency -= 20;
            StandInHost.Quit();

            TestHost.StartGame(prefs);

            Assert.Equal(50, RGUserDataManager.Instance.HighScore);
            // 120.5 − 20 = 100.5 must survive the relaunch as a double.
            Assert.Equal(100.5, RGUserDataManager.Instance.Currency);
            File.Delete(prefs);
        }

        [Fact]
        public void ConsentAnswerIsKeptAndAnnounced()
        {
            string prefs = TestHost.StartWith("{}");
            var banner = Object.FindObjectOfType<ConsentBannerHandler>().gameObject;
            var store = StandInHost.SceneObjects.Single(o => o.name == "StoreButton").GetComponent<RectTransform>();
            // Recorded before consent, while the banner is still up.
            float storeY = store.anchoredPosition.y;

            CustomConsentDialogManager.Instance.ShowConsentDialog();
            Program.Frames(3);
            Assert.True(Program.Click("AcceptButton"));

            Assert.True(CustomConsentDialogManager.Instance.FullConsent);
            // Both listeners heard it: the banner hides and the store button takes its room back.
            Assert.False(banner.activeSelf);
            Assert.Equal(storeY + 75, store.anchoredPosition.y, 3);
            StandInHost.Quit();
            TestHost.StartGame(prefs);
            // On relaunch the saved answer leaves no ConsentBannerHandler in the scene.
            Assert.Null(Object.FindObjectOfType<ConsentBannerHandler>());
            File.Delete(prefs);
        }

        [Fact]
        public void PopupShownAfterItsStart_FadesItsBackgroundInToTheSetAlpha()
        {
            TestHost.StartGame();
            var template = SceneKit.Template(SceneKit.UiNode("Popup", null).AddComponent<PopupBase>());
            var background = SceneKit.Image("Background", template.transform);
            background.color = new Color(0, 0, 0, 0.6f);
            // Set stores the image in the popup's background field; its 0.6 alpha is where the
            // fade should end.
            template.Set("background", background);
            var popup = Object.Instantiate(template);
            // One frame lets the copy's Start run before Show, which is the order the test name
            // asks for.
            Program.Frames(1);

            PopupManager.Instance.Show(popup);
            TestHost.Seconds(0.5f);

            // Reaching 0.6 after half a second means the fade aimed at the image's own alpha, not
            // at full opacity.
            Assert.Equal(0.6f, TestHost.Get<Image>(popup, "background").color.a, 3);
        }
    }
}
