/*
 * Assembles the game scene in a fixed order. It builds the GamePrefabs templates once, creates the
 * manager objects and fills their lists from the JSON data through Assets. It then builds the UI,
 * then the ball rig, which needs UI text references, then the cameras, which need the ball.
 * GameManager comes last because its fields take references from nearly every earlier step.
 * Components are linked by chained Set calls, and some links run both ways, such as BallAnim and
 * PerfectDetection pointing back to the BallController that holds them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarnoNo;
using GarnoNo.Popup;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Example.SceneKit;

namespace Example
{
    /// <summary>
    /// Builds GameScene as Unity would load it: managers, the ball rig, the camera, the start road,
    /// the UI and its popups, wired as the scene file wires them. Awake runs once this returns.
    /// </summary>
    public static class GameSceneBuilder
    {
        public const string SceneName = "GameScene";

        public static void Build()
        {
            // Assets.Load caches this object under its path, so any later Assets.Load of
            // GameSettings returns this same instance, including the materials assigned to it
            // below.
            var prefabs = new GamePrefabs();
            var settings = Assets.Load<GameSettings>("GameSettings");

            // Managers
            Node("SJUserDataManager", null).AddComponent<SJUserDataManager>();
            Node("SJLoadingManager", null).AddComponent<SJLoadingManager>();
            var pooler = Node("ObjectPooler", null).AddComponent<ObjectPooler>();
            // The pooler receives the five pooled templates in the order road, ring, bonus ring,
            // sound, market row.
            pooler.Prefabs = prefabs.Pooled.ToList();
            BuildSoundManager();
            var difficulty = Node("GameDifficultyHandler", null).AddComponent<GameDifficultyHandler>();
            var curves = new ReorderableBaseDifficultyScript();
            // Loads one difficulty asset per DifficultyTypes value from Difficulty/<value
            // name>.json, in the order Enum.GetValues gives, which is by underlying value. A value
            // without its file makes File.ReadAllText throw, and the build stops.
            foreach (DifficultyTypes type in Enum.GetValues(typeof(DifficultyTypes)))
            {
                curves.List.Add(Assets.Load<BaseDifficultyScript>("Difficulty/" + type));
            }
            difficulty.Set("difficulties", curves);
            var market = Node("MarketManager", null).AddComponent<MarketManager>();
            var balls = new BallTypeReorderable();
            // Balls arrive in ordinal file-name order, not by Id, so Ball10.json sorts before
            // Ball2.json. The art is keyed by Id, so two balls with the same Id share one sprite
            // and one mesh. Sprite and mesh keys never clash because Blank prefixes the type name.
            foreach (var ball in Assets.LoadAll<BallType>("Balls"))
            {
                // These assignments change the cached objects, so a later Assets.Load of the same
                // path returns the ball with this art already set.
                ball.MarketIcon = Assets.Sprite("Ball" + ball.Id);
                ball.Mesh = Assets.Mesh("Ball" + ball.Id);
                balls.List.Add(ball);
            }
            var roads = new RoadPatternReorderable();
            foreach (var road in Assets.LoadAll<RoadPattern>("RoadPatterns"))
            {
                // Sprite builds its texture through Texture with the same name. MarketIcon
                // therefore wraps the very Texture2D assigned to RoadTexture for this road.
                road.RoadTexture = Assets.Texture("Road" + road.Id);
                road.EndRoadTexture = Assets.Texture("EndRoad" + road.Id);
                road.MarketIcon = Assets.Sprite("Road" + road.Id);
                roads.List.Add(road);
            }
            market.Set("balls", balls).Set("roadPatterns", roads).Set("marketPopupTemplate", prefabs.Market);
            Node("IAPManager", null).AddComponent<IAPManager>();
            Node("PurchaseManager", null).AddComponent<PurchaseManager>();
            Node("GameServicesManager", null).AddComponent<GameServicesManager>();
            Node("CustomConsentDialogManager", null).AddComponent<CustomConsentDialogManager>()
                .Set("consentPopupTemplate", prefabs.Consent);

            // The road starts at the world origin, facing forward.
            var factory = Node("RoadFactory", null).AddComponent<RoadFactory>();
            // Rings is an empty root that RoadFactory receives as ringParent, together with the
            // finish platform template.
            var ringParent = Node("Rings", null);
            factory.Set("ringParent", ringParent.transform).Set("finishPlatformPrefab", prefabs.FinishPlatform);
            Node("InitialRoad", null, typeof(MeshRenderer)).AddComponent<InitialRoadScript>();

            // These are the same cached materials the road template uses, so GameSettings,
            // RoadTextureHandler and GameManager all hold one Road Material and one EndOfTheRoad
            // Material.
            var roadMaterial = Assets.Material("Road");
            var endRoadMaterial = Assets.Material("EndOfTheRoad");
            settings.DefaultRoadMaterial = roadMaterial;
            settings.EndOfTheRoadMaterial = endRoadMaterial;

            // The order here is required: BuildBall needs the perfect texts from the UI, and
            // BuildCamera needs the ball and its camera point, which BuildBall returns through the
            // out parameter.
            var ui = BuildUi(prefabs);
            Transform cameraPoint;
            var ballRig = BuildBall(ui, out cameraPoint);
            var camera = BuildCamera(ballRig, cameraPoint);
            var roadTextures = Node("RoadTextureHandler", null).AddComponent<RoadTextureHandler>()
                .Set("roadMaterial", roadMaterial).Set("endRoadMaterial", endRoadMaterial);

            // LevelSettings is created in code rather than loaded. Its list is filled from
            // LevelSetups in ordinal file-name order, so level order follows the file names.
            var levels = ScriptableObject.CreateInstance<LevelSettings>();
            levels.Levels = new ReorderableLevelSetup();
            levels.Levels.List.AddRange(Assets.LoadAll<LevelSetup>("LevelSetups"));

            // topMenuCanvasGroup is the TopBar panel's CanvasGroup, reached through its handler.
            // bgCamera is the background camera that BuildCamera returns, not the main one, and
            // the speed lines and confetti are parented to that background camera.
            Node("GameManager", null).AddComponent<GameManager>()
                .Set("Settings", settings)
                .Set("LevelSettings", levels)
                .Set("startMenuCanvasGroup", ui.StartMenu)
                .Set("topMenuCanvasGroup", ui.TopBar.GetComponent<CanvasGroup>())
                .Set("levelFinishUI", ui.LevelFinish)
                .Set("startMenuHandler", ui.StartMenu.GetComponent<StartMenuHandler>())
                .Set("topBarHandler", ui.TopBar)
                .Set("gameOverHandler", ui.GameOver)
                .Set("ratingPopupTemplate", prefabs.Rating)
                .Set("ball", ballRig)
                .Set("bgCamera", camera)
                .Set("roadMaterial", roadMaterial)
                .Set("obstacleMaterial", Assets.Material("Obstacle"))
                .Set("ringMaterial", Assets.Material("Ring"))
                .Set("endOfTheRoadMaterial", endRoadMaterial)
                .Set("bullseyeMaterial", Assets.Material("Bullseye"))
                .Set("speedLinesParticle", Particles("SpeedLines", camera.transform))
                .Set("confetti", Particles("Confetti", camera.transform))
                .Set("roadTextureHandler", roadTextures)
                .Set("bullseyePanel", ui.Bullseye)
                .Set("popupInputDisabler", prefabs.InputDisabler);
        }

        /// <summary>
        /// One blank clip and one mixer group per AudioTypes value, indexed by it.
        /// </summary>
        static void BuildSoundManager()
        {
            // The two lists run in parallel: index i of each belongs to the i-th AudioTypes value
            // from Enum.GetValues. Every group entry is the same cached Sfx mixer group, because
            // Blank returns one object per name.
            var clips = new ReorderableList_AudioClip();
            var groups = new ReorderableList_AudioMixerGroup();
            foreach (AudioTypes type in Enum.GetValues(typeof(AudioTypes)))
            {
                clips.List.Add(Assets.Clip(type.ToString()));
                groups.List.Add(Assets.MixerGroup("Sfx"));
            }
            Node("SoundManager", null).AddComponent<SoundManager>().Set("clips", clips).Set("groups", groups);
        }

        /// <summary>
        /// The ball: its root follows the path, SideControl slides it sideways and BallAnim bounces
        /// it and carries the collider tagged Ball. PerfectDetection's collider is a wide slab that
        /// trails the ball, so it meets every ring just after the ball has crossed it.
        /// </summary>
        static BallController BuildBall(UiRefs ui, out Transform cameraPoint)
        {
            // The hierarchy is Ball, then SideControl, then BallAnim. The sideways offset of
            // SideControl and the bounce of BallAnim stack on top of the root's position.
            var root = Node("Ball", null);
            var side = Node("SideControl", root.transform);
            var animGo = Node("BallAnim", side.transform, typeof(MeshFilter), typeof(MeshRenderer));
            animGo.tag = "Ball";
            // Radius 0.4 equals the 0.4 vertical Offset set on BallController below.
            var ballCollider = animGo.AddComponent<SphereCollider>();
            ballCollider.isTrigger = true;
            ballCollider.radius = 0.4f;
            var ballMaterial = Assets.Material("Ball");
            animGo.GetComponent<MeshRenderer>().sharedMaterial = ballMaterial;
            var anim = animGo.AddComponent<BallAnim>();
            // The bounce starts at 0, peaks at 1.2 at t = 0.5 with zero slope, and returns to 0 at
            // t = 1, with slopes of 4.8 and -4.8 at the ends. flat holds 1 throughout, and one
            // instance is shared by all four scale fields. leap goes from 0 at t = 0 to 0.5 at t =
            // 1.
            var bounce = new AnimationCurve(new Keyframe(0, 0, 0, 4.8f), new Keyframe(0.5f, 1.2f, 0, 0), new Keyframe(1, 0, -4.8f, 0));
            var flat = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 1));
            var leap = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 0.5f));
            anim.Set("ballY", bounce).Set("ballScaleX", flat).Set("ballScaleY", flat).Set("scaleSetting", 1f / 3f)
                .Set("leapBallY", leap).Set("leapBallScaleX", flat).Set("leapBallScaleY", flat).Set("leapScaleSetting", 1f / 3f);

            var detector = Node("PerfectDetection", root.transform);
            var slab = detector.AddComponent<BoxCollider>();
            slab.isTrigger = true;
            // Relative to the root, the slab spans x from -7 to 7, y from -0.1 to 4.9 and z from
            // -1.1 to -0.9. It sits about one unit behind the ball and is far wider than a ring's
            // 3.2 rim.
            slab.center = new Vector3(0, 2.4f, -1f);
            slab.size = new Vector3(14f, 5f, 0.2f);
            var detection = detector.AddComponent<PerfectDetection>();

            // The camera point hangs from the root, not from SideControl, so it does not take the
            // sideways slide. It sits 5 up and 9 back, pitched 15 degrees downward.
            cameraPoint = Node("CameraPoint", root.transform).transform;
            cameraPoint.localPosition = new Vector3(0, 5, -9);
            cameraPoint.localRotation = Quaternion.Euler(15, 0, 0);
            // The splat and trail particles are parented to the root. The particles set in the
            // loop below go under SideControl instead, so they move with the slide but not with
            // the bounce.
            var splat = Node("FinalSplat", root.transform).AddComponent<FinalSplatHandler>()
                .Set("splatParticle", Particles("SplatParticle", root.transform))
                .Set("trailParticle", Particles("SplatTrail", root.transform));

            // Offset, BonesPerSecond, SideLimit and SideForce are public fields set directly; the
            // rest go through Set.
            var ball = root.AddComponent<BallController>();
            ball.Offset = new Vector3(0, 0.4f, 0);
            ball.BonesPerSecond = 8;
            ball.SideLimit = 4;
            ball.SideForce = 10;
            ball.Set("ballSideControl", side.transform)
                .Set("cameraPoint", cameraPoint)
                .Set("ballAnim", anim)
                .Set("ballMat", ballMaterial)
                .Set("perfectText", ui.PerfectText)
                .Set("perfectPointText", ui.PerfectPointText)
                .Set("finalSplat", splat)
                .Set("ballMeshRenderer", animGo.GetComponent<MeshRenderer>())
                .Set("ballMesh", animGo.GetComponent<MeshFilter>());
            // Each string is used both as the field name passed to Set and as the particle node's
            // name.
            foreach (var name in new[] { "ballSplashParticle", "ballDropParticle", "ballPopParticle", "perfectSplashParticle",
                "perfectTextParticle", "bonusRingParticle", "finalBonusRingParticle", "ballReviveParticle",
                "ballRevivalPopParticle", "ballTrailSplashParticle", "ballTrailParticle" })
            {
                ball.Set(name, Particles(name, side.transform));
            }
            // These back references are set only after BallController exists, so BallAnim and
            // PerfectDetection point at the same controller that holds them.
            anim.Set("ball", ball);
            detection.Set("ballController", ball);
            return ball;
        }

        static Camera BuildCamera(BallController ball, Transform cameraPoint)
        {
            var go = Node("Main Camera", null);
            // The MainCamera tag is what Camera.main looks for. CameraFollow is given the camera
            // point from BuildBall, followSpeed 5, bonusStageFOV 80 and bonusStageCameraZOffset 3.
            go.tag = "MainCamera";
            var camera = go.AddComponent<Camera>();
            camera.fieldOfView = 60;
            go.AddComponent<RatioFitter>().Method = RatioFitter.AdjustMethod.Rect;
            var follow = go.AddComponent<CameraFollow>()
                .Set("followSpeed", 5f)
                .Set("followTarget", cameraPoint)
                .Set("bonusStageFOV", 80f)
                .Set("bonusStageCameraZOffset", 3f);
            // The ball holds the CameraFollow, while the method returns the separate Background
            // Camera, which gets no tag or settings here.
            ball.mainCam = follow;
            var background = Node("Background Camera", null).AddComponent<Camera>();
            return background;
        }

        /// <summary>
        /// Carries the UI components that BuildBall and Build need out of BuildUi, which fills
        /// every field before it returns.
        /// </summary>
        public class UiRefs
        {
            public CanvasGroup StartMenu;
            public TopBarHandler TopBar;
            public GameOverHandler GameOver;
            public LevelFinishUI LevelFinish;
            public BullseyePanelHandler Bullseye;
            public TextMeshProUGUI PerfectText;
            public TextMeshProUGUI PerfectPointText;
        }

        static UiRefs BuildUi(GamePrefabs prefabs)
        {
            var refs = new UiRefs();
            // The main canvas holds the start menu, consent banner, top bar, game over, level
            // finish and bullseye panels. Popups get their own PopupCanvas root further down.
            var canvas = UiNode("Canvas", null).transform;

            // Start menu
            var startMenu = Panel("StartMenu", canvas);
            refs.StartMenu = startMenu;
            // The StartMenu CanvasGroup goes both into refs, for GameManager, and to
            // StartMenuHandler.
            startMenu.gameObject.AddComponent<StartMenuHandler>()
                .Set("canvasGroup", startMenu)
                .Set("highScoreText", Text("HighScore", startMenu.transform))
                .Set("roadText", Text("Road", startMenu.transform));
            Text("TapToStart", startMenu.transform, "Tap to start");
            var buttons = startMenu.gameObject.AddComponent<StartMenuButtonsHandler>().Set("settingsPopupTemplate", prefabs.Settings);
            var store = Button("StoreButton", startMenu.transform, buttons.OnStoreButtonTap);
            var leaderboard = Button("LeaderboardButton", startMenu.transform, buttons.OnLeaderboardButtonTap);
            Button("NoAdsButton", startMenu.transform, buttons.OnNoAdsButtonTap);
            Button("SettingsButton", startMenu.transform, buttons.OnSettingsButtonTap);
            // Elements that make room for the consent banner while it shows.
            store.gameObject.AddComponent<UIConsentBannerMoveHandler>();
            leaderboard.gameObject.AddComponent<UIConsentBannerMoveHandler>();
            // The settings panel is nested inside the start menu, so the start menu's CanvasGroup
            // also governs it.
            BuildSettingsPanel(startMenu.transform);

            var banner = Panel("ConsentBanner", canvas);
            var bannerHandler = banner.gameObject.AddComponent<ConsentBannerHandler>();
            Text("ConsentText", banner.transform, "We care about your privacy. Tap to review.");
            Button("ConsentBannerButton", banner.transform, bannerHandler.OnBannerTap);

            // Top bar
            var topBarGroup = Panel("TopBar", canvas);
            var progressBar = Image("ProgressBar", topBarGroup.transform);
            // The perfect and point texts are made before TopBarHandler, so the same two TMP
            // objects reach the handler and refs, and through refs the BallController.
            refs.PerfectText = Text("PerfectText", topBarGroup.transform);
            refs.PerfectPointText = Text("PerfectPoints", topBarGroup.transform);
            refs.TopBar = topBarGroup.gameObject.AddComponent<TopBarHandler>()
                .Set("canvasGroup", topBarGroup)
                .Set("scoreText", Text("Score", topBarGroup.transform))
                .Set("currentRoadText", Text("CurrentRoad", topBarGroup.transform))
                .Set("nextRoadText", Text("NextRoad", topBarGroup.transform))
                .Set("progressBar", progressBar)
                .Set("currentRoadImage", Image("CurrentRoadImage", topBarGroup.transform))
                .Set("nextRoadImage", Image("NextRoadImage", topBarGroup.transform))
                .Set("ballImage", Image("BallImage", topBarGroup.transform))
                .Set("perfectText", refs.PerfectText)
                .Set("pointsText", refs.PerfectPointText)
                .Set("perfectTextParticle", Particles("PerfectTextParticle", topBarGroup.transform))
                .Set("tutorialsBar", Text("TutorialsBar", topBarGroup.transform, "Swipe to steer").gameObject);

            refs.GameOver = BuildGameOver(canvas, prefabs);
            refs.LevelFinish = BuildLevelFinish(canvas);
            refs.Bullseye = BuildBullseye(canvas);

            // Blur and DarkBackground start inactive. PopupManager receives both, along with the
            // popup canvas as its parent.
            var popups = UiNode("PopupCanvas", null).transform;
            var blur = UiNode("Blur", popups).AddComponent<RawImage>();
            blur.gameObject.SetActive(false);
            var dark = Image("DarkBackground", popups);
            dark.gameObject.SetActive(false);
            Node("PopupManager", null).AddComponent<PopupManager>()
                .Set("parent", popups).Set("blurImage", blur).Set("darkBackground", dark);
            return refs;
        }

        static void BuildSettingsPanel(Transform parent)
        {
            // Music and haptic buttons start inactive. The field named gameCenterButton receives
            // MusicButton's RectTransform, and the haptic button is handed over twice: once as its
            // RectTransform and once as the Button.
            var go = UiNode("SettingsPanel", parent);
            var panel = go.AddComponent<SettingsPanel>();
            var background = UiNode("SettingsBackground", go.transform).GetComponent<RectTransform>();
            var settingsButton = Button("SettingsPanelButton", go.transform, panel.OnSettingsButtonTap);
            var music = Button("MusicButton", go.transform, panel.OnMusicButtonTap);
            var haptic = Button("HapticButton", go.transform, panel.OnHapticButtonTap);
            haptic.gameObject.AddComponent<Animator>();
            music.gameObject.SetActive(false);
            haptic.gameObject.SetActive(false);
            panel.Set("background", background)
                .Set("gameCenterButton", music.GetComponent<RectTransform>())
                .Set("hapticButton", haptic.GetComponent<RectTransform>())
                .Set("settingsButton", settingsButton)
                .Set("hapticUIButton", haptic);
        }

        static GameOverHandler BuildGameOver(Transform canvas, GamePrefabs prefabs)
        {
            var group = Panel("GameOver", canvas);
            var background = Image("GameOverBackground", group.transform);

            var splashGo = UiNode("ScreenSplash", group.transform);
            // Four splash images, each with a ScreenSplash, share just two possible sprites,
            // Splash0 and Splash1.
            var splashImages = new Image[4];
            for (int i = 0; i < splashImages.Length; i++)
            {
                splashImages[i] = Image("Splash" + i, splashGo.transform);
                splashImages[i].gameObject.AddComponent<ScreenSplash>();
            }
            var splash = splashGo.AddComponent<GameOverScreenSplash>()
                .Set("PossibleSprites", new[] { Assets.Sprite("Splash0"), Assets.Sprite("Splash1") })
                .Set("Images", splashImages);

            // Continue panel
            var continueGroup = Panel("ContinuePanel", group.transform);
            var continuePanel = continueGroup.gameObject.AddComponent<ContinuePanel>();
            var continueButton = Button("ContinueButton", continueGroup.transform, continuePanel.ContinueButtonPressed);
            var noThanks = Button("NoThanksButton", continueGroup.transform, continuePanel.NoThanksButtonPressed);
            var countdown = Image("CountdownRing", continueGroup.transform);
            var percentage = Text("ContinuePercentage", continueGroup.transform);
            // noThanksButton receives the text inside the NoThanks button, not the Button.
            // uiElements staggers the percentage, continue button and countdown with delays of 0,
            // 0.1 and 0.2, in that order.
            continuePanel.Set("canvasGroup", continueGroup)
                .Set("percentageText", percentage)
                .Set("noThanksButton", Text("NoThanksText", noThanks.transform, "No thanks"))
                .Set("continueButton", continueButton.gameObject)
                .Set("countdownRing", countdown)
                .Set("loadingPopupTemplate", prefabs.Loading)
                .Set("uiElements", new List<AnimatedTransformDetails>
                {
                    new AnimatedTransformDetails { Transform = percentage.transform, Delay = 0f },
                    new AnimatedTransformDetails { Transform = continueButton.transform, Delay = 0.1f },
                    new AnimatedTransformDetails { Transform = countdown.transform, Delay = 0.2f },
                });

            // End panel
            var endGroup = Panel("EndGamePanel", group.transform);
            var endPanel = endGroup.gameObject.AddComponent<EndGamePanel>();
            var extraGemsGo = UiNode("ExtraGems", endGroup.transform);
            var plusHundred = Panel("PlusHundred", extraGemsGo.transform);
            Text("PlusHundredText", plusHundred.transform, "+100");
            plusHundred.gameObject.SetActive(false);
            var extraGemsVisual = UiNode("ExtraGemsVisual", extraGemsGo.transform);
            // The continue panel and ExtraGemsHandler share the one Loading popup template. The
            // +100 panel starts inactive.
            var extraGems = extraGemsGo.AddComponent<ExtraGemsHandler>()
                .Set("extraGemsVisual", extraGemsVisual)
                .Set("plusHundredVisual", plusHundred.gameObject)
                .Set("rubyParticles", Particles("RubyParticles", extraGemsGo.transform))
                .Set("rubySparkles", Particles("RubySparkles", extraGemsGo.transform))
                .Set("loadingPopupTemplate", prefabs.Loading);
            Button("ExtraGemsButton", extraGemsVisual.transform, extraGems.ExtremeGemsCek);
            var tapToRestart = Text("TapToRestart", endGroup.transform, "Tap to restart");
            var score = Text("EndScore", endGroup.transform);
            var endPercentage = Text("EndPercentage", endGroup.transform);
            var highScore = Text("EndHighScore", endGroup.transform);
            // uiElements lists score, percentage, high score and tap to restart, in that order.
            // Here extraGemsVisual is the ExtraGems node, while ExtraGemsHandler's own
            // extraGemsVisual is its child ExtraGemsVisual.
            endPanel.Set("tapToRestart", tapToRestart)
                .Set("currentScoreText", score)
                .Set("percentageText", endPercentage)
                .Set("highScoreText", highScore)
                .Set("crownGroup", UiNode("Crown", endGroup.transform))
                .Set("uiElements", new List<Transform> { score.transform, endPercentage.transform, highScore.transform, tapToRestart.transform })
                .Set("extraGemsVisual", extraGemsGo);

            // GameOverHandler sits on the GameOver panel and takes the end panel, the continue
            // panel, the splash and the background.
            return group.gameObject.AddComponent<GameOverHandler>()
                .Set("endGamePanel", endPanel)
                .Set("continuePanel", continuePanel)
                .Set("gameOverScreenSplash", splash)
                .Set("background", background);
        }

        static LevelFinishUI BuildLevelFinish(Transform canvas)
        {
            var group = Panel("LevelFinish", canvas);
            // The score text lives under ScorePanel, so scorePanel and scoreText point to parent
            // and child.
            var scorePanel = UiNode("ScorePanel", group.transform);
            var extraGems = UiNode("LevelFinishExtraGems", group.transform);
            return group.gameObject.AddComponent<LevelFinishUI>()
                .Set("levelText", Text("LevelText", group.transform))
                .Set("completeText", Text("CompleteText", group.transform, "Completed!"))
                .Set("tapToContinue", Text("TapToContinue", group.transform, "Tap to continue"))
                .Set("scoreText", Text("LevelFinishScore", scorePanel.transform))
                .Set("rubyAmountText", Text("RubyAmount", group.transform))
                .Set("scorePanel", scorePanel)
                .Set("rubyIcon", UiNode("RubyIcon", group.transform))
                .Set("rubyParticles", Particles("LevelFinishRubyParticles", group.transform))
                .Set("extraGemsVisual", extraGems)
                .Set("bullseyeIcon", Image("BullseyeIcon", group.transform));
        }

        static BullseyePanelHandler BuildBullseye(Transform canvas)
        {
            var go = UiNode("BullseyePanel", canvas);
            var bullseye = Panel("Bullseye", go.transform);
            var great = Panel("Great", go.transform);
            var good = Panel("Good", go.transform);
            // All three result panels start fully transparent. Each gets a points text under it:
            // x3 under Bullseye, x2 under Great and x1 under Good.
            bullseye.alpha = great.alpha = good.alpha = 0;
            return go.AddComponent<BullseyePanelHandler>()
                .Set("bullseye", bullseye)
                .Set("great", great)
                .Set("good", good)
                .Set("x3Text", Text("BullseyePoints", bullseye.transform))
                .Set("x2Text", Text("GreatPoints", great.transform))
                .Set("x1Text", Text("GoodPoints", good.transform));
        }
    }
}
