using UnityEngine;

namespace GarnoNo {
	/// <summary>
	/// Frame times that game code reads instead of Time directly. Both follow Time.timeScale.
	/// </summary>
	public static class TimeManager {

		public static float DeltaTime {
			get { return Time.deltaTime; }
		}

		public static float PlayerDeltaTime {
			get { return Time.deltaTime; }
		}
	}
}
