using System;
using System.IO;
using System.Linq;
using Example;
using GarnoNo;
using GarnoNo.iTweenSamples;
using GarnoNo.RubyFlow;
using GarnoNo.Splatter;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>
    /// The framework modules as ModulesScene wires them, driven by the example's commands.
    /// </summary>
    public class ModulesSceneTests
    {
        /// <summary>
        /// Starts the game, sets the offline timestamp (if given) and loads ModulesScene; one frame
        /// runs the scene's Start.
        /// </summary>
        static void Open(double secondsAway = -1)
        {
            TestHost.StartGame();
            // A negative secondsAway leaves Timestamp as it is.
            if (secondsAway >= 0)
            {
                // Stored as text in FILETIME ticks, which are 100 ns steps since 1601 UTC.
                PlayerPrefs.SetString("Timestamp", DateTime.UtcNow.AddSeconds(-secondsAway).ToFileTimeUtc().ToString());
            }
            Program.Run("scene ModulesScene");
            Program.Frames(1);
        }

        static GameObject Find(string name)
        {
            // Returns null when no active object has the name; the tests use this to check that
            // something is hidden.
            return StandInHost.SceneObjects.LastOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        static string Text(string name)
        {
            return Find(name).GetComponent<TextMeshProUGUI>().text;
        }

        static double Currency
        {
            get { return SJUserDataManager.Instance.Currency; }
        }

        /// <summary>
        /// Captures the action's console output. Console.Out is restored in finally, so a failing
        /// action does not leave later output going to this writer.
        /// </summary>
        static string Log(Action action)
        {
            var console = Console.Out;
            var log = new StringWriter();
            Console.SetOut(log);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return log.ToString();
        }

        [Fact]
        public void UpgradesFollowTheCurrencyAndTheListenerSpendsThePriceAndRaisesTheLevel()
        {
            Open();
            SJUserDataManager.Instance.Currency = 250;
            Program.Frames(1);
            Assert.Equal("Level 1", Text("Level"));
            Assert.True(Program.Click("UpgradeButton"));
            // 250 less the level 1 price of 50; the next level shows 75.
            Assert.Equal(200, Currency);
            Assert.Equal("Level 2", Text("Level"));
            Assert.Equal("75", Text("Price"));
            Assert.True(Find("LuckTab").transform.GetChild(1).gameObject.activeSelf);

            Assert.True(Program.Click("LuckTab"));
            Assert.Equal("Luck", Text("Type"));
            // The Luck tab hides the paid button until its level is maxed. The free upgrade
            // reaches MAX without spending.
            Assert.Null(Find("UpgradeButton"));
            Assert.True(Program.Click("FreeUpgradeButton"));
            Assert.Equal(200, Currency);
            Assert.Equal("MAX", Text("Level"));
            // At MAX the paid button comes back but cannot be pressed.
            Assert.False(Find("UpgradeButton").GetComponent<Button>().interactable);

            // The selected tab and the levels are remembered.
            Program.Run("scene ModulesScene");
            Program.Frames(1);
            Assert.Equal("Luck", Text("Type"));
            Assert.Equal("MAX", Text("Level"));
            Assert.True(Program.Click("SpeedTab"));
            // Speed keeps level 2 across the reload.
            Assert.Equal("Level 2", Text("Level"));
        }

        [Fact]
        public void OfflineEarningsOpenThePopupAfterALongAbsencePayAtOnceAfterAShortOneAndSaveAtQuit()
        {
            // After two hours away the popup shows 3600 as "3.6K", and nothing is paid until
            // Collect.
            Open(2 * 3600);
            TestHost.Seconds(2.1f);
            Assert.Equal("3.6K", Text("Amount"));
            Assert.Equal(0, Currency);
            Assert.True(Program.Click("CollectButton"));
            Assert.Equal(3600, Currency);
            Assert.Null(Find("PopupOfflineEarnings(Clone)"));

            // Ten seconds away pays at once with no popup. The range allows for the seconds the
            // test itself takes.
            PlayerPrefs.SetString("Timestamp", DateTime.UtcNow.AddSeconds(-10).ToFileTimeUtc().ToString());
            Program.Run("scene ModulesScene");
            Program.Frames(1);
            Assert.Null(Find("PopupOfflineEarnings(Clone)"));
            Assert.InRange(Currency, 3610, 3612);

            Program.Run("quit");
            var saved = DateTime.FromFileTimeUtc(long.Parse(PlayerPrefs.GetString("Timestamp")));
            // Quit writes the current time back to Timestamp.
            Assert.InRange((DateTime.UtcNow - saved).TotalSeconds, 0, 2);
        }

        [Fact]
        public void RubiesReportTheirValueOnArrivalFadeAndGoBackToThePool()
        {
            Open();
            Program.Click("RubyFlowButton");
            var ruby = Object.FindObjectOfType<Ruby>();
            Program.Click("RubyTwoStepButton");
            Assert.Equal(2, Object.FindObjectsOfType<Ruby>().Length);
            Assert.Equal(0, Currency);
            Program.Frames(10);
            var swerved = ruby.transform.localPosition;
            TestHost.Seconds(3);
            // Two rubies at 10 each make 20; the third flight brings the total to 30.
            Assert.Equal(20, Currency);
            Assert.Empty(Object.FindObjectsOfType<Ruby>());

            // A pooled ruby flies again, swerving as the first time.
            Program.Click("RubyFlowButton");
            // Both rubies are back under the pooler, and the next flight reuses them.
            Assert.Equal(2, ObjectPooler.Instance.transform.childCount);
            Assert.True(ruby.gameObject.activeSelf);
            Program.Frames(11);
            // The same position after the same run of frames shows a reused ruby starts its swerve
            // afresh.
            Assert.Equal(swerved, ruby.transform.localPosition);
            TestHost.Seconds(2);
            Assert.Equal(30, Currency);
        }

        [Fact]
        public void SplatterScalesInFadesOutAndGoesBackToThePool()
        {
            Open();
            Program.Click("SplatterButton");
            var splat = Object.FindObjectOfType<Splatter>();
            var sprite = splat.GetComponent<SpriteRenderer>();
            Assert.Equal("Splat", sprite.sprite.name);
            // The splat starts below half size and is full size by 0.5 s. It then fades, keeping
            // red at 0.95 while alpha drops, and is inactive by 1.75 s.
            Assert.True(splat.transform.localScale.x < 0.5f);
            TestHost.Seconds(0.5f);
            Assert.Equal(Vector3.one, splat.transform.localScale);
            Assert.Equal(1f, sprite.color.a);
            TestHost.Seconds(0.75f);
            Assert.InRange(sprite.color.a, 0.2f, 0.8f);
            Assert.Equal(0.95f, sprite.color.r);
            TestHost.Seconds(0.5f);
            Assert.False(splat.gameObject.activeSelf);
        }

        [Fact]
        public void JoystickGivesAxesWithinOneMovesItsBaseAfterTheFingerAndEasesBackOnRelease()
        {
            Open();
            var stick = Object.FindObjectOfType<OnScreenJoystick>();
            var centre = new Vector2(540, 960);
            StandInHost.SetPointer(true, centre);
            Program.Frames(1);
            Assert.Equal(centre, stick.transform.position.xy());
            StandInHost.SetPointer(true, centre + new Vector2(25, 0));
            Program.Frames(1);
            // 25 px to the right gives 0.5, so 50 px is full deflection.
            Assert.Equal(0.5f, stick.Horizontal, 3);
            StandInHost.SetPointer(true, centre + new Vector2(0, -200));
            Program.Frames(1);
            // 200 px down clamps to -1. The base follows to 125 below the centre, 75 behind the
            // finger at 760, and stays there.
            Assert.Equal(-1f, stick.Vertical, 3);
            Assert.Equal(0f, stick.Horizontal, 3);
            Assert.Equal(960f - 125f, stick.transform.position.y, 2);
            Program.Frames(1);
            Assert.Equal(960f - 125f, stick.transform.position.y, 2);

            StandInHost.SetPointer(false, centre);
            Program.Frames(1);
            // On release the raw axis drops to 0 at once while the smoothed one eases back,
            // reaching 0 within 6 s.
            Assert.InRange(stick.Vertical, -0.99f, -0.9f);
            Assert.Equal(0f, stick.VerticalRaw);
            TestHost.Seconds(6);
            Assert.Equal(0f, stick.Vertical);
        }

        [Fact]
        public void TextGradientTintsTheTitleFromTopToBottom()
        {
            Open();
            Assert.Contains("GradientTitle \"Modules\" gradient top RGBA(255, 230, 51, 255) bottom RGBA(230, 51, 76, 255)", ScreenReport.Describe());
        }

        [Fact]
        public void BlurOnceCapturesTheScreenBehindThePopupAndSwitchesTheCamerasOffUntilItCloses()
        {
            // An hour away opens the offline popup, whose blur is checked.
            Open(3600);
            var camera = Object.FindObjectOfType<Camera>();
            var blur = Find("Blur").GetComponent<RawImage>();
            Assert.False(blur.enabled);
            TestHost.Seconds(0.2f);
            Assert.True(blur.enabled);
            // The capture is 540 wide. The cameras switch off between 0.2 s and 0.6 s and come
            // back when the popup closes.
            Assert.Equal(540, blur.texture.width);
            Assert.True(camera.enabled);
            TestHost.Seconds(0.4f);
            Assert.False(camera.enabled);
            Program.Click("CollectButton");
            Assert.True(camera.enabled);

            // Disabled while it waits after the capture, it leaves the cameras on.
            Open(3600);
            TestHost.Seconds(0.2f);
            Find("Blur").GetComponent<GarnoNo.Popup.BlurOnce>().enabled = false;
            TestHost.Seconds(0.4f);
            Assert.True(Object.FindObjectOfType<Camera>().enabled);
        }

        [Fact]
        public void ITweenSamplesMoveAndRotateBackAndForth()
        {
            Open();
            var move = Object.FindObjectOfType<MoveSample>().transform;
            var rotate = Object.FindObjectOfType<RotateSample>().transform;
            TestHost.Seconds(1.1f);
            // To one decimal place: x is -1 at 1.1 s and -3 at 2.4 s, and the rotation stands at
            // 90° from up at 1.4 s.
            Assert.Equal(-1f, move.position.x, 1);
            TestHost.Seconds(0.3f);
            Assert.Equal(90f, Vector3.Angle(Vector3.up, rotate.up), 0);
            TestHost.Seconds(1f);
            Assert.Equal(-3f, move.position.x, 1);
        }

        [Fact]
        public void BrowserOpensThePageClearsTheCacheAndAnswersThePagesPing()
        {
            Open();
            string log = Log(() =>
            {
                Program.Click("OpenBrowserButton");
                Program.Click("ClearCacheButton");
                Program.Click("PagePingButton");
            });
            Assert.Contains("[browser] open http://www.google.com titled \"InAppBrowser example\"", log);
            Assert.Contains("[browser] cache cleared", log);
            Assert.Contains("[browser] execute JS: alert('pong!')", log);
        }

        [Fact]
        public void SmallReferencesOpensItsLinkAndLoadsItsImageFromAFileUrl()
        {
            Open();
            Assert.Contains("OpenURL: https://example.com/promo", Log(() => Program.Click("PromoButton")));
            Assert.Null(Find("PromoBadge"));
            var promo = Find("PromoButton").GetComponent<SmallReferences>();
            string url = promo.ImageApp;
            // A missing file leaves no sprite and no badge. Restoring the URL loads a 320-wide
            // image, tints it white and shows the badge.
            promo.ImageApp = "file:///no/such/promo.png";
            Program.Click("LoadPromoButton");
            Assert.Null(Find("PromoBadge"));
            Assert.Null(promo.GetComponent<Image>().sprite);

            promo.ImageApp = url;
            Program.Click("LoadPromoButton");
            var image = Find("PromoButton").GetComponent<Image>();
            Assert.Equal(320, image.sprite.texture.width);
            Assert.Equal(Color.white, image.color);
            Assert.NotNull(Find("PromoBadge"));
        }
    }
}
