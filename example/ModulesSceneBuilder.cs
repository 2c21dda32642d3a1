using System;
using System.Collections.Generic;
using GarnoNo;
using GarnoNo.iTweenSamples;
using GarnoNo.Popup;
using GarnoNo.RubyFlow;
using GarnoNo.Splatter;
using GarnoNo.UIGradient;
using GarnoNo.Upgrade;
using UnityEngine;
using UnityEngine.UI;
using static Example.SceneKit;

namespace Example
{
    /// <summary>
    /// Builds ModulesScene: the GarnoNo modules and loose scripts that GameScene does not use,
    /// wired as a game would use them. ModulesScript is the scene's own script, the caller's part.
    /// </summary>
    public static class ModulesSceneBuilder
    {
        public const string SceneName = "ModulesScene";

        public static void Build()
        {
            // Managers
            Node("SJUserDataManager", null).AddComponent<SJUserDataManager>();
            var pooler = Node("ObjectPooler", null).AddComponent<ObjectPooler>();
            pooler.Prefabs = new List<PoolableObject> { MakeRuby(), Template(Node("Splatter", null, typeof(SpriteRenderer)).AddComponent<Splatter>()) };
            var upgradeManager = Node("UpgradeManager", null).AddComponent<UpgradeManager>();
            upgradeManager.UpgradeInfo = new ReorderableUpgradeList();
            foreach (var info in Assets.LoadAll<UpgradeInfo>("Upgrades"))
            {
                info.TabIcon = Assets.Sprite("Upgrade" + info.Key);
                upgradeManager.UpgradeInfo.List.Add(new UpgradeUserDetail { Setup = info });
            }
            var camera = Node("Main Camera", null).AddComponent<Camera>();
            camera.gameObject.tag = "MainCamera";
            var script = Node("ModulesScene", null).AddComponent<ModulesScript>();
            script.SplatSprite = Assets.Sprite("Splat");

            var canvas = UiNode("Canvas", null).transform;
            var rubyIcon = Text("RubyIcon", canvas, "Rubies");
            rubyIcon.transform.localPosition = new Vector3(540, 1700, 0);
            script.Upgrades = BuildUpgrades(canvas);
            script.Upgrades.OnUpgrade += script.OnUpgrade;

            script.OfflineEarnings = Node("OfflineEarningsHandler", null).AddComponent<OfflineEarningsHandler>()
                .Set("offlineEarningsPopUpTemplate", MakeOfflineEarningsPopup(camera))
                .Set("RubyPosition", rubyIcon.transform)
                .SetRubiesPerSecond(1)
                .SetMaximumSecondsAllowed(3600)
                .SetMinimumSecondsToShowPanel(30)
                .AddCalculationModify(Math.Floor)
                .AddOnCalculationFinish(amount => Debug.Log("Offline earnings: " + amount))
                .AddOnShortTermEarnings(script.Pay)
                .AddOnCollectButtonPress(script.Pay);

            // Rubies fly from the screen centre to the ruby icon; splats land on the floor.
            Button("RubyFlowButton", canvas, script.SendRuby, false);
            Button("RubyTwoStepButton", canvas, script.SendRubyTwoStep, false);
            Button("SplatterButton", canvas, script.Splat, false);

            var joystick = Image("Joystick", canvas).gameObject.AddComponent<OnScreenJoystick>();
            joystick.JoystickHead = Image("JoystickHead", joystick.transform);

            var title = Text("GradientTitle", canvas, "Modules");
            var gradient = title.gameObject.AddComponent<UITextGradient>();
            gradient.m_color1 = new Color(1f, 0.9f, 0.2f);
            gradient.m_color2 = new Color(0.9f, 0.2f, 0.3f);
            title.gameObject.AddComponent<SetDirty>().m_graphic = title;

            // iTween samples: a cube that moves, one that rotates, and the info panel.
            Node("MoveSample", null, typeof(MeshRenderer)).AddComponent<MoveSample>().transform.position = new Vector3(-3, 0, 0);
            Node("RotateSample", null, typeof(MeshRenderer)).AddComponent<RotateSample>().transform.position = new Vector3(3, 0, 0);
            Node("SampleInfo", null).AddComponent<SampleInfo>();

            Node("InAppBrowserBridge", null).AddComponent<InAppBrowserBridge>();
            var browser = Node("Browser", null).AddComponent<BrowserOpener>();
            browser.gameObject.AddComponent<JSExecute>();
            Button("OpenBrowserButton", canvas, browser.OnButtonClicked, false);
            Button("ClearCacheButton", canvas, browser.OnClearCacheClicked, false);
            Button("PagePingButton", canvas, script.PagePing, false);

            // The promo button: its first child shows once the banner image has loaded.
            var promo = Button("PromoButton", canvas, null, false);
            var references = promo.gameObject.AddComponent<SmallReferences>();
            references.UrlApp = "https://example.com/promo";
            references.ImageApp = Assets.Url("Promo/Banner.png");
            Text("PromoBadge", promo.transform, "New game!").gameObject.SetActive(false);
            Button("LoadPromoButton", canvas, references.LoadImage, false);

            var popups = UiNode("PopupCanvas", null).transform;
            Node("PopupManager", null).AddComponent<PopupManager>().Set("parent", popups);
        }

        /// <summary>
        /// The upgrade panel: the tabs UpgradeHandler makes from the tab prefab, and the detail of
        /// the selected upgrade with its buy and free (ad) buttons.
        /// </summary>
        static UpgradeHandler BuildUpgrades(Transform canvas)
        {
            var panel = Panel("Upgrades", canvas);
            var tabs = UiNode("Tabs", panel.transform);
            var detail = UiNode("TabDetail", panel.transform).AddComponent<TabDetail>();
            detail.Set("tabLine", Image("TabLine", detail.transform))
                .Set("typeText", Text("Type", detail.transform))
                .Set("levelText", Text("Level", detail.transform))
                .Set("typeDescText", Text("Description", detail.transform))
                .Set("feeText", Text("Price", detail.transform))
                .Set("upgradeButton", Button("UpgradeButton", detail.transform, detail.OnUpgradeButtonTap, false))
                .Set("upgradeWithAdButton", Button("FreeUpgradeButton", detail.transform, detail.OnUpgradeWithAdButtonTap, false));

            var tabButton = Button("Tab", null, null, false);
            var tab = tabButton.gameObject.AddComponent<TabItem>();
            UnityEditor.Events.UnityEventTools.AddPersistentListener(tabButton.onClick, tab.OnTabTap);
            tab.Set("tabImage", Image("TabIcon", tab.transform))
                .Set("canvasGroup", tab.gameObject.AddComponent<CanvasGroup>())
                .Set("rectTransform", tab.GetComponent<RectTransform>())
                .Set("notificationIcon", Text("Notification", tab.transform, "!").gameObject);
            Template(tab);

            return panel.gameObject.AddComponent<UpgradeHandler>()
                .Set("tabDetail", detail).Set("tabObject", tab.gameObject).Set("tabParent", tabs.transform);
        }

        static Ruby MakeRuby()
        {
            var ruby = Node("Ruby", null).AddComponent<Ruby>();
            ruby.RubyValue = 10;
            ruby.DistortedMovementSettings = new DistortedMovementSettings { DistortionDirection = new Vector2(1, 0.5f) };
            ruby.TwoStepMovementSettings = new TwoStepMovementSettings
            {
                SpreadTime = 0.3f,
                SpreadDirection = new Vector2(-1, 1),
                MoveTime = 0.5f,
                SpreadEaseType = iTween.EaseType.easeOutSine,
                MoveEaseType = iTween.EaseType.easeInSine
            };
            return Template(ruby);
        }

        /// <summary>
        /// The popup blurs what is behind it once (BlurOnce on its background) and counts up the
        /// amount; the double button stays hidden unless the caller enables it.
        /// </summary>
        static PopupOfflineEarnings MakeOfflineEarningsPopup(Camera camera)
        {
            var go = UiNode("PopupOfflineEarnings", null);
            var blur = UiNode("Blur", go.transform).AddComponent<RawImage>();
            blur.gameObject.AddComponent<BlurOnce>()
                .Set("cameraList", new List<Camera> { camera })
                .Set("image", blur)
                .Set("material", Assets.Material("Blur"));
            var popup = go.AddComponent<PopupOfflineEarnings>();
            Text("Title", go.transform, "While you were away");
            popup.Set("amountText", Text("Amount", go.transform))
                .Set("doubleButton", Button("CollectDoubleButton", go.transform, popup.OnCollectDoubleButtonTap, false).gameObject);
            Button("CollectButton", go.transform, popup.OnCollectButtonTap, false);
            return Template(popup);
        }

        /// <summary>
        /// The scene's own script: at start it names the upgrade tabs, offers the last upgrade
        /// free for an ad and shows the offline earnings; it keeps the upgrade panel on the
        /// currency, pays what arrives, spends an upgrade's price and raises its level, and sends
        /// rubies and splats.
        /// </summary>
        public class ModulesScript : MonoBehaviour
        {
            public UpgradeHandler Upgrades;
            public OfflineEarningsHandler OfflineEarnings;
            public Sprite SplatSprite;

            void Start()
            {
                // The tabs are made at run time; a scene names them so that a click finds each.
                foreach (var tab in Upgrades.GetComponentsInChildren<TabItem>())
                {
                    tab.name = UpgradeManager.Instance.UpgradeInfo[tab.Index].Setup.Key + "Tab";
                }
                int last = Upgrades.TabCount - 1;
                if (!UpgradeManager.Instance.UpgradeInfo[last].IsCompleted())
                {
                    Upgrades.ChangeUpgradeButton(true, last);
                }
                OfflineEarnings.ShowOfflineEarnings(true);
            }

            void Update()
            {
                Upgrades.OwnedAmount = SJUserDataManager.Instance.Currency;
            }

            public void Pay(double amount)
            {
                SJUserDataManager.Instance.Currency += amount;
            }

            public void OnUpgrade(int id, bool isFree)
            {
                var upgrade = UpgradeManager.Instance.GetUpgradeWithId(id);
                if (isFree)
                {
                    Upgrades.ChangeUpgradeButton(false);
                }
                else
                {
                    SJUserDataManager.Instance.Currency -= upgrade.GetCurrentPrice();
                }
                upgrade.CurrentLevel++;
                Upgrades.OwnedAmount = SJUserDataManager.Instance.Currency;
                Upgrades.CurrencyUpdated();
            }

            public void SendRuby()
            {
                TakeRuby().DistortedMovement();
            }

            public void SendRubyTwoStep()
            {
                TakeRuby().TwoStepMovement();
            }

            Ruby TakeRuby()
            {
                var ruby = ObjectPooler.Instance.GetPooledObject<Ruby>();
                ruby.transform.localPosition = new Vector3(540, 960, 0);
                ruby.MoveTarget = OfflineEarnings.GetRubyTransform().position.xy();
                ruby.OnRubyReach = Pay;
                return ruby;
            }

            public void Splat()
            {
                var splat = ObjectPooler.Instance.GetPooledObject<Splatter>();
                splat.SetSprite(SplatSprite);
                splat.SetColor(new Color(0.95f, 0.3f, 0.45f));
                splat.StartCoroutine(splat.FadeIn(0.2f, Vector3.zero, Vector3.one));
                splat.StartCoroutine(splat.FadeOut(1f, 0.5f));
            }

            /// <summary>
            /// The message a page's script sends through the bridge; the stand-in browser shows no
            /// page, so this button sends it.
            /// </summary>
            public void PagePing()
            {
                FindObjectOfType<InAppBrowserBridge>().onJSCallback.Invoke("ping");
            }
        }
    }
}
