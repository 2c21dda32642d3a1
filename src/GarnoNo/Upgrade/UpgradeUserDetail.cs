/*
 * Binds the generic UpgradeableItem to UpgradeInfo setup data and adds no members of its own.
 */
using UnityEngine;
using GarnoNo.Economy;

namespace GarnoNo.Upgrade
{
    [System.Serializable]
    public class UpgradeUserDetail : UpgradeableItem<UpgradeInfo>
    {
    }
}
