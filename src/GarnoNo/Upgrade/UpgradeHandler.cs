/*
 * Builds one TabItem per entry in UpgradeManager's upgrade list, keeps the selected tab index in
 * PlayerPrefs, and keeps TabDetail and the tab highlights in step with the player's owned amount.
 * Tab positions in tabList match positions in the upgrade list, so several methods index both with
 * the same number. Setting OwnedAmount, switching tabs and changing the ad button state all end by
 * refreshing TabDetail through UpdateTabDetailPanel, and upgrade taps go out as the upgrade's
 * Setup.Id.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

namespace GarnoNo.Upgrade
{
    public class UpgradeHandler : RGMonoBehaviour
    {
        /// <summary>
        /// PlayerPrefs key for the last selected tab index; it is read on Awake and OnEnable and
        /// written on each tab switch.
        /// </summary>
        private static string lastTabKey = "LastTabIndexKey";
        [SerializeField] TabDetail tabDetail;
        [SerializeField] GameObject tabObject;
        [SerializeField] Transform tabParent;


        double ownedAmount;
        public UnityAction<int, bool> OnUpgrade;
        public UnityAction<int> OnTabChange;
        public UnityAction OnWatchRewarded;

        int lastSelectedIndex;
        List<TabItem> tabList;
        bool isTutorial;

        //Properties
        public double OwnedAmount
        {
            get
            {
                return ownedAmount;
            }
            set
            {
                // Changes under 0.1 are ignored, so 100 to 100.05 does nothing while 100 to 100.2
                // refreshes; while the object is inactive the value is stored but no refresh runs.
                if(System.Math.Abs(ownedAmount - value) < 0.1)
                {
                    return;
                }
                ownedAmount = value;
                if (gameObject.activeInHierarchy)
                {
                    CurrencyUpdated();
                }

            }
        }

        public int TabCount
        {
            get
            {
                return tabList.Count;
            }
        }

        void Awake()
        {
            tabList = new List<TabItem>();
            // Tabs are added in list order, and Index is set to the list count before each add, so
            // tab 0 is the first upgrade; later index lookups depend on this.
            foreach (UpgradeUserDetail upgradeDetail in MonoSingleton<UpgradeManager>.Instance.UpgradeInfo)
            {
                upgradeDetail.Init();

                GameObject obj = Instantiate(tabObject);
                TabItem newTabItem = obj.GetComponent<TabItem>();
                newTabItem.transform.SetParent(tabParent, false);
                newTabItem.onTabChange += OnTabChangeEvent;
                newTabItem.transform.localScale = Vector3.one;
                newTabItem.Index = tabList.Count;
                newTabItem.CompleteSetup(upgradeDetail.Setup);

                tabList.Add(newTabItem);
            }

            // Awake runs before the first OnEnable, so tabList is already filled when OnEnable
            // reapplies the stored index.
            lastSelectedIndex = PlayerPrefs.GetInt(lastTabKey, 0);
            ChangeTabManually(lastSelectedIndex);

            CurrencyUpdated();
        }


        void Start()
        {
            tabDetail.OnUpgrade += OnUpgradeItem;
            // The current value of OnWatchRewarded is combined in here at Start, so it must be
            // assigned before Start; later assignments do not reach TabDetail.
            tabDetail.OnWatchRewardedAd += OnWatchRewarded;
        }

        public void CurrencyUpdated()
        {
            UpdateTabDetailPanel();
            int index = 0;
            foreach (TabItem item in tabList)
            {
                // Uses the same index into the upgrade list as the tab's position; a tab glows
                // when its upgrade is affordable and not completed.
                UpgradeUserDetail upgradeDetail = MonoSingleton<UpgradeManager>.Instance.UpgradeInfo[index];

                item.UpdateHighlight(upgradeDetail.GetCurrentPrice() <= OwnedAmount  && !upgradeDetail.IsCompleted());
                index++;
            }
        }

        /// <summary>
        /// Tab index that should show the ad button when selected; -1 means none.
        /// </summary>
        int tabIndexWithFreeUpgradeBtn = -1;

        public void OnEnable()
        {
            lastSelectedIndex = PlayerPrefs.GetInt(lastTabKey, 0);
            ChangeTabManually(lastSelectedIndex);
        }

        public void ChangeTabManually(int index)
        {
            foreach (TabItem item in tabList)
            {
                item.TabChanged(index, false);
            }

            UpdateTabDetailPanel();
        }

        public void OnTabChangeEvent(TabItem itemSelected)
        {
            lastSelectedIndex = itemSelected.Index;
            PlayerPrefs.SetInt(lastTabKey, lastSelectedIndex);
          

            int index = 0;
            foreach (TabItem item in tabList)
            {
                item.TabChanged(itemSelected.Index);

                UpgradeUserDetail upgradeDetail = MonoSingleton<UpgradeManager>.Instance.UpgradeInfo[index];

                item.UpdateHighlight(upgradeDetail.GetCurrentPrice() <= OwnedAmount && !upgradeDetail.IsCompleted());
                index++;
            }

            // Selecting the tab flagged by ChangeUpgradeButton turns ad mode on, and selecting any
            // other tab turns it off; UpdateTabDetailPanel keeps that choice through
            // TabDetail.WatchAd.
            if (itemSelected.Index == tabIndexWithFreeUpgradeBtn)
            {
                tabDetail.ChangeUpgradeButton(true, ownedAmount, MonoSingleton<UpgradeManager>.Instance.UpgradeInfo[lastSelectedIndex]);
            }
            else
            {
                tabDetail.ChangeUpgradeButton(false, ownedAmount, MonoSingleton<UpgradeManager>.Instance.UpgradeInfo[lastSelectedIndex]);
            }

            UpdateTabDetailPanel();


            if (OnTabChange != null)
            {
                OnTabChange(lastSelectedIndex);
            }
        }

        public void OnUpgradeItem(TabDetail itemUpgraded, bool isFree)
        {
            // Records under a fixed PlayerPrefs key that an upgrade was made, before the request
            // is sent.
            PlayerPrefs.SetInt("UpgradeTutorialKey", 1);
            if (OnUpgrade != null)
            {
                // Listeners receive the upgrade's Setup.Id, not the tab index.
                OnUpgrade(MonoSingleton<UpgradeManager>.Instance.UpgradeInfo.List.ElementAt(lastSelectedIndex).Setup.Id, isFree);
            }
        }

        public void UpdateTabDetailPanel()
        {
            tabDetail.UpdateUI(OwnedAmount, MonoSingleton<UpgradeManager>.Instance.UpgradeInfo[lastSelectedIndex]);
        }

        public void HideTabWithId(int id)
        {
            // Only the first tab with a matching Id changes; an unknown id does nothing.
            foreach (TabItem item in tabList)
            {
                if(item.GetId() == id)
                {
                    item.Deactivate();
                    return;
                }
            }
        }

        public void ShowWithId(int id)
        {
            foreach (TabItem item in tabList)
            {
                if (item.GetId() == id)
                {
                    item.Activate();
                    return;
                }
            }
        }

        public void ChangeUpgradeButton(bool watchAd, int tabIndex = -1)
        {
            // The index is stored even when watchAd is false, so selecting that tab later still
            // turns ad mode on; pass -1 to clear it.
            tabIndexWithFreeUpgradeBtn = tabIndex;

            if (watchAd  && lastSelectedIndex == tabIndex)
            {
                tabDetail.ChangeUpgradeButton(true,ownedAmount, MonoSingleton<UpgradeManager>.Instance.UpgradeInfo[lastSelectedIndex]);
            }
            else
            {
                tabDetail.ChangeUpgradeButton(false, ownedAmount, MonoSingleton<UpgradeManager>.Instance.UpgradeInfo[lastSelectedIndex]);
            }
            UpdateTabDetailPanel();

        }
    }

}
