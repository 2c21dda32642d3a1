/*
 * Keeps one list of open popups and presents them under a shared parent. Show records the popup
 * and removes it again when its OnClose fires. It then either shows the popup at once or, after an
 * optional delay, activates, centres and animates it over 0.25 s. Two helpers fade in a dark
 * overlay or a grey-tinted blur image, using iTween on the manager's own object.
 */
namespace GarnoNo.Popup
{
	using System.Linq;
	using UnityEngine;
	using UnityEngine.UI;
	using System.Collections.Generic;
	using System.Collections;
	using UnityEngine.Events;

	/// <summary>
	/// 팝업의 배경을 관리합니다.
	/// </summary>
	public enum PopupBackgroundType
	{
		None,
		DarkBackGround,
		BlurBackground
	}

	/// <summary>
	/// 팝업을 관리하는 global MonoBehaviour 입니다.
	/// </summary>
	public class PopupManager : MonoSingleton<PopupManager>
	{
		[SerializeField]
		private Transform			parent;
		[SerializeField]
		private RawImage			blurImage;
		/// <summary>
		/// 이미지는 게임 캔버스에 포함되어있습니다.
		/// </summary>
		[SerializeField]
		private Image				darkBackground;

		public PopupBackgroundType	bgType;

		private List<PopupBase>	activePopups;

		void Start()
		{
		}

		void Awake()
		{
			activePopups	= new List<PopupBase>();
		}

		public void Show(PopupBase popup, float delay = 0, bool withoutAnimation = false)
		{
			activePopups.Add(popup);

			// Close raises OnClose before destroying the popup, so the list drops it before it is
			// gone.
			popup.OnClose	+= sender => {
				activePopups.Remove(sender);
			};

			if(withoutAnimation)
			{
				ShowInstantly(popup);
				return;
			}

			StartCoroutine(StartAnimation(popup, delay));
		}

		IEnumerator StartAnimation(PopupBase popup, float delay)
		{
			if(delay > 0)
				yield return new WaitForSeconds(delay);

			popup.gameObject.SetActive(true);
			// With worldPositionStays false, the popup keeps its local layout, so the zero local
			// position below centres it in the parent.
			popup.transform.SetParent(parent, false);
			popup.transform.localPosition	= Vector3.zero;

			popup.OnPreInit();

			float animationDuration	= 0.25f;
			popup.Show(animationDuration);
		}

		void ShowInstantly(PopupBase popup)
		{
			#region show element instantly
			popup.gameObject.SetActive(true);
			popup.transform.SetParent(parent, false);
			popup.transform.localPosition	= Vector3.zero;
			popup.transform.localScale		= Vector3.one;

			popup.OnPreInit();
			popup.ShowInstantly();
			#endregion show element instantly
		}

		/// <summary>
		/// DarkBackground를 보여줍니다.
		/// </summary>
		/// <param name="duration">Duration.</param>
		void ShowDarkBackground(float duration)
		{
			if(darkBackground.gameObject.activeInHierarchy)
				return;

			// Both fades tween the manager's own object and send onupdate to it, so stopping here
			// cancels whichever fade was running.
			iTween.Stop(gameObject);

			darkBackground.gameObject.SetActive(true);
			darkBackground.color		= darkBackground.color.ChangeAlpha(0);

			iTween.ValueTo(gameObject,
				iTween.Hash(
					"from", 0f,
					"time", duration,
					"to", .8f,
					"onupdate", "OnBackgroundColorUpdate"
					));
		}

		void OnBackgroundColorUpdate(float val)
		{
			darkBackground.color	= darkBackground.color.ChangeAlpha(val);
		}

		void ShowBlur(float duration)
		{
			if(blurImage.gameObject.activeInHierarchy)
				return;

			iTween.Stop(gameObject);
			
			blurImage.gameObject.SetActive(true);
			blurImage.color		= blurImage.color.ChangeAlpha(0);

			// Alpha was just set to 0, so the tween runs from the image's current RGB at alpha 0
			// to grey 0.7 at full alpha.
			iTween.ValueTo(gameObject, 
				iTween.Hash(
					"from", blurImage.color, 
					"time", duration, 
					"to", new Color(0.7f, 0.7f, 0.7f),
					"onupdate", "OnBlurColorUpdate"
					));
		}

		void OnBlurColorUpdate(Color value)
		{
			blurImage.color	= value;
		}
	}
}
