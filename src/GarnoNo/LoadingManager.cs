using UnityEngine;
using UnityEngine.SceneManagement;

namespace GarnoNo {
	/// <summary>
	/// Loads scenes. Initialize runs when the manager wakes, before any scene is loaded through it.
	/// </summary>
	public class LoadingManager : MonoSingleton<LoadingManager> {

		void Awake() {
			Initialize();
		}

		protected virtual void Initialize() {
		}

		/// <summary>
		/// Loading the active scene's name reloads it from the start.
		/// </summary>
		public void LoadScene(string sceneName) {
			SceneManager.LoadScene(sceneName);
		}
	}
}
