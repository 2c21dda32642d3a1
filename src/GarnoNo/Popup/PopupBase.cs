/*
 * Base for popups. Show scales the content in and fades a background image in, ShowInstantly jumps
 * straight to the shown state, and Close raises OnClose, moves pooled children out and destroys
 * the popup. Awake keeps the inspector alpha and Start hides the background at alpha 0. Show then
 * fades the background back up to that alpha over 0.2 s. OnShowComplete fires once the scale tween
 * ends, or at once from ShowInstantly.
 */
namespace GarnoNo.Popup
{
	using UnityEngine;
	using UnityEngine.Events;
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine.UI;

	public class PopupBase : RGMonoBehaviour
	{
		[SerializeField]
		private Image	background;
		[SerializeField]
		private GameObject	popupContent;
		[SerializeField]
		private bool	isFullScreen;

		public bool ShowBackground	= true;

		public UnityAction<PopupBase> OnClose;
		public UnityAction<PopupBase> OnShowComplete;

		private float	backgroundAlpha;

		/// <summary>
		/// Keeps the background's alpha as set in the inspector, before Start clears it.
		/// </summary>
		void Awake()
		{
			if(background != null)
			{
				backgroundAlpha	= background.color.a;
			}
		}

		void Start()
		{
			if(popupContent == null)
			{
				// Without a separate content object, the whole popup is scaled.
				popupContent	= gameObject;
			}

			if(background != null)
			{
				OnFadeUpdate(0);
			}
		}

		public virtual void Close(float delay = 0)
		{
			if(delay > 0)
			{
				// The coroutine waits and then calls Close() again with no delay, so OnClose fires
				// only at that point.
				StartCoroutine(DelayedClose(delay));
				return;
			}

			if(OnClose != null)
				OnClose(this);
			
			// Pooled children are moved under the pooler first, so the immediate destroy below
			// does not take them with it.
			var children		= transform.GetComponentsInChildren<PoolableObject>();
			foreach(var child in children)
			{
				child.transform.SetParent(MonoSingleton<ObjectPooler>.Instance.transform);
				child.Deactivate();
			}

			gameObject.SetActive(false);
			DestroyImmediate(gameObject);
		}

		/// <param name="animationDuration">Animation duration.</param>
		public virtual void Show(float animationDuration = .25f)
		{
			if(popupContent == null)
			{
				popupContent	= gameObject;
			}

			if(!isFullScreen)
			{
				// Starts almost invisible and grows to full size; easeOutBack overshoots slightly
				// before settling.
				popupContent.transform.localScale		= new Vector3(0.001f, 0.001f, 0.001f);
				
				iTween.Stop(popupContent);
				// When the tween ends, iTween sends OnShowCompleted to this object by message,
				// which raises OnShowComplete.
				iTween.ScaleTo(popupContent, iTween.Hash(
					"scale", Vector3.one, 
					"time", animationDuration, 
					"islocal", true, 
					"easetype", iTween.EaseType.easeOutBack,
					"oncomplete", "OnShowCompleted", 
					"oncompletetarget", gameObject
					));
			}
			else
			{
				// Full-screen popups instead shrink from 120% down to 100%.
				popupContent.transform.localScale		= new Vector3(1.2f, 1.2f, 1.2f);
				
				iTween.Stop(popupContent);
				iTween.ScaleTo(popupContent, iTween.Hash(
					"scale", Vector3.one, 
					"time", animationDuration, 
					"islocal", true, 
					"easetype", iTween.EaseType.easeOutSine,
					"oncomplete", "OnShowCompleted", 
					"oncompletetarget", gameObject
				));
			}

			if(background)
			{
				// The fade target is the background alpha set in the inspector, for example 0.6.
				OnFadeUpdate(0);
				iTween.Stop(background.gameObject);
				iTween.ValueTo(background.gameObject, iTween.Hash(
					"from", 0f,
					"to", backgroundAlpha,
					"time", 0.2f,
					"easetype", iTween.EaseType.easeOutSine,
					"onupdate", "OnFadeUpdate",
					"onupdatetarget", gameObject
				));
			}
		}

		protected virtual void OnFadeUpdate(float newAlpha)
		{
			background.color	= background.color.ChangeAlpha(newAlpha);
		}

		public virtual void ShowInstantly()
		{
			if(popupContent == null)
			{
				popupContent	= gameObject;
			}

			if(background != null)
			{
				// Sets full opacity (1) at once, with no fade.
				OnFadeUpdate(1f);
			}
			
			popupContent.transform.localScale		= Vector3.one;
			transform.localScale					= Vector3.one;

			OnShowCompleted();
		}

		protected virtual void OnShowCompleted()
		{
			if(OnShowComplete != null)
				OnShowComplete(this);
		}

		public virtual void OnPreInit()
		{
			ShowBackground		= true;
		}

		IEnumerator DelayedClose(float delay)
		{
			yield return new WaitForSeconds(delay);
			Close();
		}
	}

}
