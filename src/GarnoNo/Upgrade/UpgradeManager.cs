/*
 * Singleton that holds the serialized, reorderable list of upgrades; GetUpgradeWithId scans it and
 * returns the first entry whose Setup.Id matches, or null when none does.
 */
using GarnoNo.Economy;
using System.Collections.Generic;
using UnityEngine;

namespace GarnoNo.Upgrade
{
    public class UpgradeManager : MonoSingleton<UpgradeManager>
    {

        [SerializeField, Reorderable("Upgrade Details", true, true, true)]
        public ReorderableUpgradeList UpgradeInfo;

        public UpgradeUserDetail GetUpgradeWithId(int id)
        {
            foreach (var item in UpgradeInfo.List)
            {
                if(item.Setup.Id == id)
                {
                    return item;
                }
            }

            return null;
        }
    }
}
