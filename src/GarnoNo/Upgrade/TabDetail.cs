/*
 * Shows the selected upgrade's name, description, price and next level, and drives a normal
 * upgrade button and an ad-based upgrade button. UpdateUI stores the UpgradeUserDetail, fills the
 * texts, calls ChangeUpgradeButton to pick which button shows and whether it can be pressed, then
 * calls UpdateHighlight, which pulses the button colors through iTween only while a button is
 * interactable. Taps go out through OnUpgrade, with true when the ad button was used.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

namespace GarnoNo.Upgrade
{
    public class TabDetail : RGMonoBehaviour
    {
        [SerializeField] Image tabLine;

        [SerializeField] TextMeshProUGUI levelText;
        [SerializeField] TextMeshProUGUI typeText;
        [SerializeField] TextMeshProUGUI typeDescText;
        [SerializeField] TextMeshProUGUI feeText;

        [SerializeField] Button upgradeButton;
        [SerializeField] Button upgradeWithAdButton;

        public UnityAction<TabDetail, bool> OnUpgrade;
        public UnityAction OnWatchRewardedAd;
        /// <summary>
        /// Ad mode flag; UpdateUI passes it back into ChangeUpgradeButton, so ad mode survives
        /// refreshes until ChangeUpgradeButton is called with false.
        /// </summary>
        public bool WatchAd = false;

        public UpgradeUserDetail UpgradeDetails { get; set; }

        public void UpdateUI(double currentOwned , UpgradeUserDetail upgradeDetails)
        {
            UpgradeDetails = upgradeDetails;

            tabLine.color = upgradeDetails.Setup.ThemeColor; 

            upgradeButton.image.color = upgradeDetails.Setup.ThemeColor;

            typeText.text = string.Format("{0}", upgradeDetails.Setup.Name);

            // Description is a format string whose {0} receives the current level times ten, e.g.
            // "+{0}%" at level 3 reads "+30%".
            typeDescText.text = string.Format(upgradeDetails.Setup.Description, upgradeDetails.CurrentLevel * 10);

            double fee = upgradeDetails.GetCurrentPrice();
            feeText.text = string.Format("{0}", !upgradeDetails.IsCompleted() ? fee.AbbrivateNum() : "-");

            // Shows the level the next purchase reaches, so CurrentLevel 2 displays "Level 3";
            // completed upgrades show MAX and a "-" fee.
            levelText.text = string.Format("{0}", !upgradeDetails.IsCompleted() ? "Level " + (upgradeDetails.CurrentLevel + 1).ToString()  :"MAX");

            ChangeUpgradeButton(WatchAd, currentOwned, upgradeDetails);

            // Must come after ChangeUpgradeButton, because the highlight decision reads the
            // interactable flags it just set.
            UpdateHighlight();
        }

        public void ChangeUpgradeButton(bool watchAd, double currentOwned, UpgradeUserDetail upgradeDetails)
        {
            WatchAd = watchAd;

            // Three states: ad mode shows only the ad button; an affordable, unfinished upgrade
            // shows an enabled upgrade button; otherwise the upgrade button stays visible but
            // disabled.
            if(WatchAd)
            {
                upgradeButton.interactable = false;
                upgradeButton.gameObject.SetActive(false);

                upgradeWithAdButton.gameObject.SetActive(true);
                upgradeWithAdButton.interactable = true;
            }
            else
            {
                if (currentOwned >= upgradeDetails.GetCurrentPrice() && !UpgradeDetails.IsCompleted())
                {
                    upgradeButton.gameObject.SetActive(true);
                    upgradeButton.interactable = true;

                    upgradeWithAdButton.interactable = false;
                    upgradeWithAdButton.gameObject.SetActive(false);

                }
                else
                {
                    upgradeButton.gameObject.SetActive(true);
                    upgradeButton.interactable = false;
                    upgradeWithAdButton.interactable = false;
                    upgradeWithAdButton.gameObject.SetActive(false);
                }
            }

            
        }

        public void OnUpgradeButtonTap()
        {
            if (OnUpgrade != null)
            {
                OnUpgrade(this, false);
            }
        }

        public void OnUpgradeWithAdButtonTap()
        {
            // The ad callback fires before OnUpgrade, which receives true so the listener can
            // treat this upgrade as free.
            if (OnWatchRewardedAd != null)
            {
                OnWatchRewardedAd();
            }

            if (OnUpgrade != null)
            {
                OnUpgrade(this, true);
            }
        }




        // Highlight
        public void UpdateHighlight()
        {
            if (upgradeButton.interactable || upgradeWithAdButton.interactable)
            {
                StartHighlight();
            }
            else
            {
                StopHighlight();
            }
        }

        public void StartHighlight()
        {
            // UpgradeDetails must already be set by UpdateUI, since both highlight methods read
            // its Setup.
            if (!UpgradeDetails.Setup.HighlightEnabled)
            {
                return;
            }

            // Stop previous HighlightAnim
            StopHighlight();

            // Start new HighlightAnim
            iTween.ValueTo(gameObject, new Hashtable
            {
                { "name", "HighlightAnim" },
                { "from", UpgradeDetails.Setup.ThemeColor },
                { "to", UpgradeDetails.Setup.ThemeColor * UpgradeDetails.Setup.HighlightColor },
                { "time", UpgradeDetails.Setup.HighlightSpeed },
                { "easetype", UpgradeDetails.Setup.HighlightEaseType },
                { "looptype", "pingPong" },
                { "onUpdate", "UpdateColor" },
            });
        }

        /// <summary>
        /// iTween calls this by the name given as onUpdate on each tween step, passing a color that
        /// ping-pongs between ThemeColor and ThemeColor times HighlightColor, e.g. (1, 0.5, 0)
        /// times 0.8 gray gives (0.8, 0.4, 0). Renaming this method stops the pulse without any
        /// error.
        /// </summary>
        void UpdateColor(Color color)
        {
            upgradeButton.image.color = color;
            if(upgradeWithAdButton!= null)
            {
                upgradeWithAdButton.image.color = color;
            }
        }
        public void StopHighlight()
        {
            if (!UpgradeDetails.Setup.HighlightEnabled)
            {
                return;
            }
            // Only the upgrade button's color goes back to ThemeColor here; the ad button keeps
            // its last pulsed color.
            iTween.StopByName(gameObject, "HighlightAnim");
            upgradeButton.image.color = UpgradeDetails.Setup.ThemeColor;
        }

    }
}
