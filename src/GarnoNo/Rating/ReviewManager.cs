/*
 * Shows a rating request on a fixed cadence. Each CheckAndShowReviewNag call raises a count stored
 * in PlayerPrefs. While the Rated flag is unset, every ReviewPopupWaitCount-th call (5 by default)
 * opens the popup. Pressing its OK button opens the app's store page and sets Rated, which stops
 * further requests.
 */
namespace GarnoNo.Rating
{
	using GarnoNo.Popup;
	using UnityEngine;

	public class ReviewManager
	{
		const int DEFAULT_WAIT_COUNT		= 10;
		const float DEFAULT_WAIT_TIME		= 0f;

		static bool Rated
		{
			get
			{
				return PlayerPrefs.GetInt("Rated", 0) == 1;
			}

			set
			{
				PlayerPrefs.SetInt("Rated", value ? 1 : 0);
			}
		}

		static int WaitCount
		{
			get
			{
				return PlayerPrefs.GetInt("ShowCount", 0);
			}

			set
			{
				PlayerPrefs.SetInt("ShowCount", value);
			}
		}

		public static int ReviewPopupWaitCount
		{
			get
			{
				return PlayerPrefs.GetInt("ReviewPopupWaitCount", 5);
			}

			set
			{
				PlayerPrefs.SetInt("ReviewPopupWaitCount", value);
			}
		}

		public static float ReviewPopupWaitTime
		{
			get
			{
				return PlayerPrefs.GetFloat("ReviewPopupWaitTime", DEFAULT_WAIT_TIME);
			}

			set
			{
				PlayerPrefs.SetFloat("ReviewPopupWaitTime", value);
			}
		}

		public static void CheckAndShowReviewNag(PopupRating popupTemplate)
		{
			++WaitCount;

			// With the default of 5, the popup appears on counts 5, 10, 15 and so on; the wait
			// count must be above zero for the modulo.
			if(Rated == false && WaitCount % ReviewPopupWaitCount == 0)
			{
				CreatePopup(popupTemplate, "market://details?id=" + Application.identifier);
			}
		}
					
		static void CreatePopup(PopupRating popupTemplate, string storeURL)
		{
			var popup = Object.Instantiate(popupTemplate);
			popup.OnOkButtonPressed += delegate {
				Application.OpenURL(storeURL);
				Rated = true;
			};

			MonoSingleton<PopupManager>.Instance.Show(popup);
		}

	}
}
