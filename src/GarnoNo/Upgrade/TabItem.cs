/*
 * Runs one upgrade tab button. CompleteSetup binds its UpgradeInfo. TabChanged marks the tab
 * active or inactive by comparing its Index with the selected index. UpdateHighlight pulses the
 * tab color and shows a notification icon for inactive tabs that the caller flags. Taps on an
 * inactive, enabled tab are reported through onTabChange. Size and color animations run through
 * iTween and are keyed by name, so starting a new one can stop the previous one.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


namespace GarnoNo.Upgrade
{
    public class TabItem : RGMonoBehaviour
    {
        public UnityAction<TabItem> onTabChange;
        [SerializeField] Image tabImage;
        [SerializeField] CanvasGroup canvasGroup;
        [SerializeField] RectTransform rectTransform;
        [SerializeField] GameObject notificationIcon;
        UpgradeInfo setupDetails;
        public bool IsDisabled = false;

        //Properties
        public bool IsActiveTab { get; set; }

        public int Index { get; set; }

        /// <summary>
        /// Must run before any highlight method or GetId, because they all read setupDetails.
        /// </summary>
        public void CompleteSetup(UpgradeInfo setupDetails)
        {
            this.setupDetails = setupDetails;
            image.color = setupDetails.ThemeColor;
            tabImage.sprite = setupDetails.TabIcon;
        }

        public void TabChanged(int currentTab = 0, bool withAnimation = true)
        {
            IsActiveTab = currentTab == Index;
            // Inactive tabs get alpha 0.7 and the active tab gets 1.
            tabImage.color = tabImage.color.ChangeAlpha(!IsActiveTab ? 0.7f : 1f);

            if(withAnimation)
            {
                // Stopping the running tween first keeps two height tweens from fighting; the new
                // tween starts from the current height, so a quick double switch continues
                // smoothly.
                iTween.StopByName(gameObject, "TabChangeAnimation");

                iTween.ValueTo(gameObject, new Hashtable()
                {
                    { "name", "TabChangeAnimation"},
                    { "from", rectTransform.sizeDelta.y},
                    { "to", !IsActiveTab ? 86f : 96f},
                    { "time", 0.1f},
                    { "easetype", !IsActiveTab ? iTween.EaseType.easeOutSine : iTween.EaseType.easeInSine},
                    { "onUpdate", "OnTabChangeAnimation"},
                });
            }
            else
            {
                OnTabChangeAnimation(!IsActiveTab ? 86f : 96f);
            }

           
            // The active tab's CanvasGroup is made non-interactable, so it cannot be tapped again.
            canvasGroup.interactable = !IsActiveTab;
        }

        public void OnTabChangeAnimation(float newValue)
        {
            // Receives the tweened height from iTween's onUpdate by method name; only the height
            // changes, between 86 when inactive and 96 when active.
            rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, newValue);
        }

        public void UpdateHighlight(bool canHighlight)
        {
            if(!IsActiveTab && canHighlight)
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
            // The previous pulse is stopped before the tween arguments are built, which resets
            // image.color to ThemeColor, so each new pulse starts from the base color instead of a
            // mid-pulse shade.
            if (!setupDetails.HighlightEnabled)
            {
                return;
            }

            // Stop previous HighlightAnim
            StopHighlight();

            // Start new HighlightAnim
            iTween.ValueTo(gameObject, new Hashtable
            {
                { "name", "HighlightAnim" },
                { "from", image.color },
                { "to", image.color * setupDetails.HighlightColor },
                { "time", setupDetails.HighlightSpeed },
                { "easetype", setupDetails.HighlightEaseType },
                { "looptype", "pingPong" },
                { "onUpdate", "UpdateColor" },
            });

            notificationIcon.SetActive(true);
        }

        void UpdateColor(Color color)
        {
            image.color = color;
        }

        public void StopHighlight()
        {
            if(!setupDetails.HighlightEnabled)
            {
                return;
            }
            iTween.StopByName(gameObject, "HighlightAnim");
            image.color = setupDetails.ThemeColor;

            notificationIcon.SetActive(false);
        }

        public void OnTabTap()
        {
            if (!IsActiveTab && !IsDisabled)
            {
                onTabChange(this);
            }
        }

        public  int GetId()
        {
            return setupDetails.Id;
        }

        public void Deactivate()
        {
            gameObject.SetActive(false);
        }

        public void Activate()
        {
            gameObject.SetActive(true);
        }
    }
}
