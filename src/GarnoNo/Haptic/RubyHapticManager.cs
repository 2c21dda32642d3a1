using UnityEngine;

namespace GarnoNo.Haptic {
	/// <summary>
	/// Vibrates the device for game events unless the player turned vibration off in settings.
	/// </summary>
	public static class RubyHapticManager {
		private static readonly string DisabledKey = "HapticDisabled";

		/// <summary>
		/// Kept in PlayerPrefs, 1 meaning off.
		/// </summary>
		public static bool IsDisabled {
			get { return PlayerPrefs.GetInt(DisabledKey, 0) == 1; }
			set { PlayerPrefs.SetInt(DisabledKey, value ? 1 : 0); }
		}

		/// <summary>
		/// The engine has no haptic patterns, only the device's regular vibration, which every type
		/// falls back to. Passing false for defaultToRegularVibrate leaves out that fallback.
		/// </summary>
		public static void Haptic(HapticTypes type, bool defaultToRegularVibrate = true) {
			if (IsDisabled || !defaultToRegularVibrate)
				return;

			Handheld.Vibrate();
		}
	}
}
