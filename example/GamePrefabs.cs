/*
 * Builds every template GameScene needs in one pass of the constructor. Each Make method assembles
 * a hierarchy with the SceneKit helpers, fills the component's fields through chained Set calls,
 * which return the component itself, and hands the result to Template. Pooled exposes the five
 * templates that ObjectPooler receives. The finish platform and the popups go straight to managers
 * and UI handlers in GameSceneBuilder. Materials, sprites and textures come from Assets, which
 * caches by name, so every template asking for the same material name shares one Material
 * instance.
 */
using System.Collections.Generic;
using GarnoNo;
using GarnoNo.Popup;
using GarnoNo.Rating;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Example.SceneKit;

namespace Example
{
    /// <summary>
    /// The prefabs GameScene refers to, made as templates kept out of the scene: the pooled road
    /// parts, rings, bonus rings, sounds and market rows, the finish platform and the popups.
    /// </summary>
    public class GamePrefabs
    {
        public RoadPart Road;
        public CirclePoolable Ring;
        public LevelUpRingPoolable BonusRing;
        public SoundObject Sound;
        public BallMarketItem MarketRow;
        public FinishPlatformHandler FinishPlatform;
        public PopupRating Rating;
        public PopupSettings Settings;
        public PopupConfirmation Confirmation;
        public PopupMarket Market;
        public PopupLoading Loading;
        public PopupInputDisabler InputDisabler;
        public PopupConsent Consent;

        /// <summary>
        /// Order matters in one place: MakeMarketRow is an instance method that reads Confirmation,
        /// so Confirmation must be built before MarketRow. The other calls do not depend on each
        /// other.
        /// </summary>
        public GamePrefabs()
        {
            Road = MakeRoad();
            Ring = MakeRing();
            BonusRing = MakeBonusRing();
            Sound = Template(Node("SoundObject", null, typeof(AudioSource)).AddComponent<SoundObject>());
            FinishPlatform = MakeFinishPlatform();
            Loading = MakeLoading();
            InputDisabler = Template(UiNode("PopupInputDisabler", null).AddComponent<PopupInputDisabler>());
            Confirmation = MakeConfirmation();
            MarketRow = MakeMarketRow();
            Market = MakeMarket();
            Rating = MakeRating();
            Settings = MakeSettings();
            Consent = MakeConsent();
        }

        /// <summary>
        /// Builds a new array on each read from the current field values. The finish platform and
        /// the popups are not in it, so GameSceneBuilder hands them over separately.
        /// </summary>
        public IEnumerable<PoolableObject> Pooled
        {
            get { return new PoolableObject[] { Road, Ring, BonusRing, Sound, MarketRow }; }
        }

        static RoadPart MakeRoad()
        {
            // The road renders through a SkinnedMeshRenderer rather than a MeshRenderer. Its
            // material is the cached Road material, the same object GameSceneBuilder gives to
            // GameSettings, RoadTextureHandler and GameManager.
            var go = Node("RoadPart", null, typeof(MeshFilter), typeof(SkinnedMeshRenderer));
            go.GetComponent<SkinnedMeshRenderer>().sharedMaterial = Assets.Material("Road");
            var road = go.AddComponent<RoadPart>()
                .Set("width", 6f).Set("depth", 1f).Set("height", 0.5f).Set("segments", 64);
            return Template(road);
        }

        /// <summary>
        /// A ring: the rim (four bars of box colliders tagged Ring on its CircleRingHandler, which
        /// slides it sideways) around the PerfectPoints sphere in its centre.
        /// </summary>
        static CirclePoolable MakeRing()
        {
            // The Ring tag and all four rim bars sit on the Handler child, the object
            // CircleRingHandler is attached to, below the root that carries CirclePoolable.
            var root = Node("Ring", null);
            var handler = Node("Handler", root.transform);
            handler.tag = "Ring";
            AddRim(handler, true);
            var torus = Node("Torus", handler.transform, typeof(MeshFilter), typeof(MeshRenderer));
            var sphere = Node("PerfectSphere", handler.transform, typeof(MeshRenderer));
            // Radius 0.5 keeps this trigger well inside the rim bars, whose inner faces sit 1.3
            // from the centre.
            sphere.AddComponent<SphereCollider>().isTrigger = true;
            sphere.GetComponent<SphereCollider>().radius = 0.5f;
            var perfect = sphere.AddComponent<PerfectPoints>();
            Node("Star", sphere.transform).SetActive(false);
            // Six bare MeshRenderers are created under Handler, and the same array instance is
            // passed to both the pieces and the renderers fields below.
            var pieces = new MeshRenderer[6];
            for (int i = 0; i < pieces.Length; i++)
            {
                pieces[i] = Node("Piece" + i, handler.transform).AddComponent<MeshRenderer>();
            }
            // CirclePoolable and CircleRingHandler refer to each other: the handler gets the ring
            // through circle, and the ring gets the handler through circleRingHandler.
            var ring = root.AddComponent<CirclePoolable>();
            var ringHandler = handler.AddComponent<CircleRingHandler>().Set("circle", ring);
            ring.Set("sphere", perfect)
                .Set("perfCircleMat", Assets.Material("PerfectRing"))
                .Set("missedCircleMat", Assets.Material("MissedRing"))
                .Set("circleMat", Assets.Material("Ring"))
                .Set("torusRenderer", torus.GetComponent<MeshRenderer>())
                .Set("sphereRenderer", sphere.GetComponent<MeshRenderer>())
                .Set("circleRingHandler", ringHandler)
                .Set("pieces", pieces)
                .Set("renderers", pieces)
                .Set("Torus", torus);
            return Template(ring);
        }

        /// <summary>
        /// A bonus ring: its rim tagged BonusRing and the LevelUpSphere in its centre.
        /// </summary>
        static LevelUpRingPoolable MakeBonusRing()
        {
            // Unlike a normal ring, the tag and the rim sit on the root itself. AddRim is called
            // without top and bottom, so only the two side bars exist and the ring is open above
            // and below.
            var root = Node("BonusRing", null);
            root.tag = "BonusRing";
            AddRim(root, false);
            var torus = Node("Torus", root.transform, typeof(MeshFilter), typeof(MeshRenderer));
            var sphere = Node("LevelUpSphere", root.transform);
            var sphereCollider = sphere.AddComponent<SphereCollider>();
            sphereCollider.isTrigger = true;
            // At radius 0.8 this trigger is larger than the 0.5 centre sphere of a normal ring.
            sphereCollider.radius = 0.8f;
            var levelUpSphere = sphere.AddComponent<LevelUpSphere>();
            var pieces = new MeshRenderer[6];
            for (int i = 0; i < pieces.Length; i++)
            {
                pieces[i] = Node("Piece" + i, root.transform).AddComponent<MeshRenderer>();
            }
            // BonusRingHandler.Ring and LevelUpSphere.Ring are public fields set directly, while
            // the ring's own fields go through Set.
            var ring = root.AddComponent<LevelUpRingPoolable>();
            root.AddComponent<BonusRingHandler>().Ring = ring;
            levelUpSphere.Ring = ring;
            ring.Set("sphere", levelUpSphere)
                .Set("torusRenderer", torus.GetComponent<MeshRenderer>())
                .Set("ringMat", Assets.Material("BonusRing"))
                .Set("successMat", Assets.Material("BonusRingSuccess"))
                .Set("failMat", Assets.Material("BonusRingFail"))
                .Set("pieces", pieces);
            return Template(ring);
        }

        /// <summary>
        /// A ring's rim as trigger bars of box colliders around its hole: the sides, and with
        /// topAndBottom the top and bottom too.
        /// </summary>
        static void AddRim(GameObject go, bool topAndBottom)
        {
            // Bars sit 1.45 from the centre and are each 0.3 thick and 3.2 long. A side bar at x =
            // -1.45 spans x from -1.6 to -1.3 and y from -1.6 to 1.6, which leaves a 2.6 wide hole
            // between the inner faces. Top and bottom bars overlap the side bars at the corners.
            var bars = new List<Vector3> { new Vector3(-1.45f, 0, 0), new Vector3(1.45f, 0, 0) };
            if (topAndBottom)
            {
                bars.Add(new Vector3(0, -1.45f, 0));
                bars.Add(new Vector3(0, 1.45f, 0));
            }
            foreach (var bar in bars)
            {
                // All colliders go onto the one GameObject passed in, so they share its tag and
                // transform. The bar's x picks its shape: a nonzero x gives an upright side bar,
                // and a zero x gives a flat top or bottom bar.
                var box = go.AddComponent<BoxCollider>();
                box.isTrigger = true;
                box.center = bar;
                box.size = bar.x != 0 ? new Vector3(0.3f, 3.2f, 0.3f) : new Vector3(3.2f, 0.3f, 0.3f);
            }
        }

        static FinishPlatformHandler MakeFinishPlatform()
        {
            // Bullseye is a child of Platform, so it moves with the platform's transform.
            var root = Node("FinishPlatform", null);
            var platform = Node("Platform", root.transform, typeof(MeshRenderer));
            var bullseye = Node("Bullseye", platform.transform, typeof(MeshRenderer));
            var handler = root.AddComponent<FinishPlatformHandler>()
                .Set("platform", platform.transform)
                .Set("bullseye", bullseye.transform)
                .Set("movementAmount", 3f)
                .Set("movementTime", 1.5f);
            return Template(handler);
        }

        static PopupLoading MakeLoading()
        {
            var go = UiNode("PopupLoading", null);
            var popup = go.AddComponent<PopupLoading>();
            // Only the spinner image gets a component here, LoadingIndicator; PopupLoading has no
            // fields set.
            Image("Spinner", go.transform).gameObject.AddComponent<LoadingIndicator>();
            return Template(popup);
        }

        static PopupConfirmation MakeConfirmation()
        {
            var go = UiNode("PopupConfirmation", null);
            var popup = go.AddComponent<PopupConfirmation>();
            popup.Set("iconImage", Image("Icon", go.transform))
                .Set("priceText", Text("Price", go.transform));
            Button("ConfirmButton", go.transform, popup.OnConfirmButtonTap);
            Button("CancelButton", go.transform, popup.OnCancelButtonTap);
            return Template(popup);
        }

        /// <summary>
        /// A market row with one panel per MarketState, each with its button.
        /// </summary>
        BallMarketItem MakeMarketRow()
        {
            // This is an instance method, unlike the other Make methods, because
            // confirmationTemplate needs the Confirmation template built earlier in the
            // constructor.
            var go = UiNode("BallMarketItem", null);
            var row = go.AddComponent<BallMarketItem>();
            var icon = Image("BallIcon", go.transform);
            var imageHandler = icon.gameObject.AddComponent<MarketBallItemImageController>();
            // Buy and CannotAfford live inside RubyGroup, so hiding that group hides both. The Buy
            // button is handed over twice: its GameObject as buyObj and the Button itself as
            // buyButton.
            var rubyGroup = Panel("RubyGroup", go.transform);
            var buy = Button("BuyButton", rubyGroup.transform, row.OnBuyClick);
            var cannotAfford = Button("CannotAffordButton", rubyGroup.transform, row.OnCannotAffordClick);
            // Selected is a plain node holding a text, while the other state objects are buttons.
            var selected = UiNode("Selected", go.transform);
            Text("SelectedText", selected.transform, "Selected");
            row.Set("selectedObj", selected)
                .Set("unlockedObj", Button("SelectButton", go.transform, row.OnUnlockedClick).gameObject)
                .Set("buyObj", buy.gameObject)
                .Set("cannotAffordObj", cannotAfford.gameObject)
                .Set("watchObj", Button("WatchButton", go.transform, row.OnWatchClick).gameObject)
                .Set("followBelvotecObj", Button("FollowBelvotecButton", go.transform, row.OnFollowBelvotecClick).gameObject)
                .Set("followRubyObj", Button("FollowRubyButton", go.transform, row.OnFollowRubyClick).gameObject)
                .Set("rubyGroup", rubyGroup)
                .Set("buyButton", buy)
                .Set("ballIcon", icon)
                .Set("disableFilter", Image("DisableFilter", go.transform))
                .Set("rubyAmountText", Text("RubyAmount", rubyGroup.transform))
                .Set("videoAmountText", Text("VideoAmount", go.transform))
                .Set("giftSprite", Assets.Sprite("Gift"))
                .Set("imageHandler", imageHandler)
                .Set("confirmationTemplate", Confirmation);
            return Template(row);
        }

        static PopupMarket MakeMarket()
        {
            var go = UiNode("PopupMarket", null);
            var popup = go.AddComponent<PopupMarket>();
            // The Content node is both the ScrollRect's content rect and the popup's content
            // transform, so anything the popup places under it scrolls. No market rows are made
            // here; BallMarketItem is a separate pooled template.
            var scroll = UiNode("Scroll", go.transform).AddComponent<ScrollRect>();
            var content = UiNode("Content", scroll.transform);
            scroll.content = content.GetComponent<RectTransform>();
            scroll.gameObject.AddComponent<ScrollHapticController>().Set("scrollRect", scroll);
            popup.Set("content", content.transform)
                .Set("currencyText", Text("Currency", go.transform));
            Button("CloseButton", go.transform, popup.OnCloseButtonTap);
            return Template(popup);
        }

        static PopupRating MakeRating()
        {
            var go = UiNode("PopupRating", null);
            var popup = go.AddComponent<PopupRating>();
            Text("Question", go.transform, "Enjoying the game? Rate us!");
            Button("RateButton", go.transform, popup.OnOkButtonTap);
            Button("LaterButton", go.transform, popup.OnCloseButtonTap);
            return Template(popup);
        }

        static PopupSettings MakeSettings()
        {
            var go = UiNode("PopupSettings", null);
            var popup = go.AddComponent<PopupSettings>();
            var sound = Button("SoundToggle", go.transform, popup.OnSoundButtonTap);
            var vibration = Button("VibrationToggle", go.transform, popup.OnVibrationButtonTap);
            // Each toggle button gets an Animator, and the popup's fields receive those Animators,
            // not the Buttons.
            popup.Set("soundButton", sound.gameObject.AddComponent<Animator>())
                .Set("vibrationButton", vibration.gameObject.AddComponent<Animator>());
            Button("CloseSettingsButton", go.transform, popup.OnCloseButtonTap);
            return Template(popup);
        }

        static PopupConsent MakeConsent()
        {
            var go = UiNode("PopupConsent", null);
            var popup = go.AddComponent<PopupConsent>();
            Text("Question", go.transform, "We use your data to show you relevant ads.");
            Button("AcceptButton", go.transform, popup.OnAccept);
            Button("DeclineButton", go.transform, popup.OnDecline);
            return Template(popup);
        }
    }
}
