/*
 * Per-upgrade UI setup: icon, texts, theme color, an Id used for lookups, and settings for the
 * highlight pulse.
 */
using UnityEngine.Serialization;
using UnityEngine;
using GarnoNo.Economy;

namespace GarnoNo.Upgrade
{
    [System.Serializable]
    public class UpgradeInfo : UpgradeableItemSetup
    {
        [Header("UI")]
        public Sprite TabIcon;
        public string Name;
        public string Description;
        public Color ThemeColor;
        public int Id;


        [Header("Highlight")]
        public bool HighlightEnabled = true;
        /// <summary>
        /// Multiplied into the theme color; 0.8 gray dims each channel by a fifth at the far end of
        /// the pulse.
        /// </summary>
        public Color HighlightColor = new Color(0.8f,0.8f,0.8f);
        public float HighlightSpeed = 0.25f;
        public iTween.EaseType HighlightEaseType = iTween.EaseType.easeInOutSine;
    }
}
