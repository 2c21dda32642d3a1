using UnityEngine;

namespace GarnoNo {
	/// <summary>
	/// One instance per T. Instance takes the scene's T (or a subclass of it) and creates one only
	/// when none exists. Init runs once, when an instance is first taken. A destroyed instance is
	/// forgotten, so the next scene's T is found again. In the frame an instance is destroyed (its
	/// scene being torn down) none is created, so Instance reads null there.
	/// </summary>
	public class MonoSingleton<T> : RGMonoBehaviour where T : MonoSingleton<T> {
		private static T instance;
		private static int destroyedFrame = -1;

		public static T Instance {
			get {
				if (instance == null) {
					T found = FindObjectOfType<T>();
					if (found == null) {
						if (destroyedFrame == Time.frameCount)
							return null;
						found = new GameObject(typeof(T).Name).AddComponent<T>();
					}

					// The new component's Awake may already have taken it through Instance.
					if (instance == null) {
						instance = found;
						instance.Init();
					}
				}
				return instance;
			}
		}

		public virtual void Init() {
		}

		protected virtual void OnDestroy() {
			if (instance == this) {
				instance = null;
				destroyedFrame = Time.frameCount;
			}
		}
	}
}
