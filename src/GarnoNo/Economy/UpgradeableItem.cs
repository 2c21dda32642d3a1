using System;
using UnityEngine;

namespace GarnoNo.Economy
{
    /// <summary>
    /// The player's progress in one upgrade. CurrentLevel counts the levels bought and is kept in
    /// PlayerPrefs under the setup's Key.
    /// </summary>
    [Serializable]
    public class UpgradeableItem<T> where T : UpgradeableItemSetup
    {
        public T Setup;

        private int currentLevel;
        private bool isLevelLoaded = false;

        string LevelKey { get { return "UpgradeLevel_" + Setup.Key; } }

        public int CurrentLevel
        {
            get
            {
                if (!isLevelLoaded)
                {
                    Init();
                }
                return currentLevel;
            }
            set
            {
                currentLevel = value;
                isLevelLoaded = true;
                PlayerPrefs.SetInt(LevelKey, currentLevel);
            }
        }

        /// <summary>
        /// Reads the saved level; 0 when nothing has been bought.
        /// </summary>
        public void Init()
        {
            currentLevel = PlayerPrefs.GetInt(LevelKey, 0);
            isLevelLoaded = true;
        }

        /// <summary>
        /// Price of the next level, rounded to a whole amount.
        /// </summary>
        public double GetCurrentPrice()
        {
            return Math.Round(Setup.BasePrice * Math.Pow(Setup.PriceMultiplier, CurrentLevel));
        }

        public bool IsCompleted()
        {
            return CurrentLevel >= Setup.MaxLevel;
        }
    }
}
