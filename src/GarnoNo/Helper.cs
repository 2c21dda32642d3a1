using UnityEngine;

namespace GarnoNo {
	public static class Helper {

		/// <summary>
		/// An iPhone whose screen is longer than 2:1 (the notched models, 19.5:9) needs room at the
		/// top for the notch.
		/// </summary>
		public static bool IsIPhoneX {
			get {
				float longSide = Mathf.Max(Screen.width, Screen.height);
				float shortSide = Mathf.Min(Screen.width, Screen.height);
				return Application.platform == RuntimePlatform.IPhonePlayer && longSide / shortSide > 2f;
			}
		}
	}
}
