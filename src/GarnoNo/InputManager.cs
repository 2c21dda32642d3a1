using UnityEngine;

namespace GarnoNo {
	/// <summary>
	/// Screen input for the one finger.
	/// </summary>
	public static class InputManager {

		/// <summary>
		/// True only in the frame the touch began.
		/// </summary>
		public static bool ScreenTouchDown {
			get { return Input.GetMouseButtonDown(0); }
		}

		/// <summary>
		/// The finger's movement since the previous frame, in screen pixels; zero with no finger
		/// down and in the frame it touches down.
		/// </summary>
		public static Vector2 DragDelta {
			get {
				if (Input.touchCount == 0)
					return Vector2.zero;
				return Input.GetTouch(0).deltaPosition;
			}
		}
	}
}
