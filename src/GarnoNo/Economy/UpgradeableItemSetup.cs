using UnityEngine;

namespace GarnoNo.Economy
{
    /// <summary>
    /// Inspector-edited economy of one upgrade: what each level costs and how many levels there
    /// are. Key names the upgrade in the saves, so it must differ between upgrades.
    /// </summary>
    [System.Serializable]
    public class UpgradeableItemSetup
    {
        [Header("Economy")]
        public string Key;
        /// <summary>
        /// Price of the first level. Each level costs PriceMultiplier times the one before; for
        /// example 100 and 1.5 give 100, 150, 225.
        /// </summary>
        public double BasePrice = 100;
        public double PriceMultiplier = 1.5;
        public int MaxLevel = 10;
    }
}
