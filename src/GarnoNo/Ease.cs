using UnityEngine;

namespace GarnoNo {
	/// <summary>
	/// Easing curves from start to end at t, where t runs from 0 to 1. t is not clamped, so a t
	/// past 1 overshoots and callers snap to the end value themselves.
	/// </summary>
	public static class Ease {

		public static float Linear(float start, float end, float t) {
			return start + (end - start) * t;
		}

		public static float EaseInSine(float start, float end, float t) {
			return start + (end - start) * (1f - Mathf.Cos(t * Mathf.PI * 0.5f));
		}

		public static float EaseOutSine(float start, float end, float t) {
			return start + (end - start) * Mathf.Sin(t * Mathf.PI * 0.5f);
		}

		public static float EaseInOutSine(float start, float end, float t) {
			return start + (end - start) * 0.5f * (1f - Mathf.Cos(t * Mathf.PI));
		}

		public static float EaseInExpo(float start, float end, float t) {
			return start + (end - start) * Mathf.Pow(2f, 10f * (t - 1f));
		}

		public static Vector3 EaseInSine(Vector3 start, Vector3 end, float t) {
			return start + (end - start) * (1f - Mathf.Cos(t * Mathf.PI * 0.5f));
		}

		public static Vector3 EaseOutSine(Vector3 start, Vector3 end, float t) {
			return start + (end - start) * Mathf.Sin(t * Mathf.PI * 0.5f);
		}
	}
}
