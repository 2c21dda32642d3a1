using UnityEngine;
using UnityEngine.Events;

using GarnoNo.Popup;

namespace GarnoNo {
	/// <summary>
	/// Keeps the player's ad consent and asks for it through a consent popup. Every answer is
	/// saved and announced through ConsentCheckListener, so banners can follow it.
	/// </summary>
	public class CustomConsentDialogManager : MonoSingleton<CustomConsentDialogManager> {
		private static readonly string FullConsentKey = "FullConsent";

		[SerializeField]
		PopupConsent consentPopupTemplate;

		public UnityAction ConsentCheckListener;

		/// <summary>
		/// False until the player accepts.
		/// </summary>
		public bool FullConsent {
			get { return PlayerPrefs.GetInt(FullConsentKey, 0) == 1; }
			private set { PlayerPrefs.SetInt(FullConsentKey, value ? 1 : 0); }
		}

		public void ShowConsentDialog() {
			PopupConsent popup = Instantiate(consentPopupTemplate);
			popup.OnAnswer += OnConsentAnswer;
			MonoSingleton<PopupManager>.Instance.Show(popup);
		}

		void OnConsentAnswer(bool consent) {
			FullConsent = consent;

			if (ConsentCheckListener != null)
				ConsentCheckListener();
		}
	}
}
