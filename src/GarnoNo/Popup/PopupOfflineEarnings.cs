namespace GarnoNo.Popup
{
	using System.Collections;
	using UnityEngine;
	using UnityEngine.Events;
	using TMPro;

	/// <summary>
	/// Shows the currency earned while away, counting up to it over AnimTime seconds. Collect pays
	/// the amount and closes; collect double hands the popup to its listener, which closes it once
	/// the doubled reward is settled.
	/// </summary>
	public class PopupOfflineEarnings : PopupBase
	{
		[SerializeField]
		private TextMeshProUGUI	amountText;
		[SerializeField]
		private GameObject	doubleButton;

		public UnityAction	OnButtonTap;
		public UnityAction<PopupBase>	OnDoubleButtonTap;

		public float	AnimTime	= 2f;
		/// <summary>
		/// True when the popup opened at game start rather than on a return to the game.
		/// </summary>
		public bool		IsOnStart;

		/// <summary>
		/// The double button shows only while this is true.
		/// </summary>
		public bool collectDoubleEnabled
		{
			get
			{
				return doubleButton.activeSelf;
			}
			set
			{
				doubleButton.SetActive(value);
			}
		}

		public void Init(double amount)
		{
			StartCoroutine(CountUp(amount));
		}

		IEnumerator CountUp(double amount)
		{
			float timer	= 0;
			while(timer < AnimTime)
			{
				amountText.text	= System.Math.Floor(amount * timer / AnimTime).AbbrivateNum();
				timer	+= TimeManager.DeltaTime;
				yield return null;
			}

			amountText.text	= amount.AbbrivateNum();
		}

		public void OnCollectButtonTap()
		{
			if(OnButtonTap != null)
				OnButtonTap();

			Close();
		}

		public void OnCollectDoubleButtonTap()
		{
			if(OnDoubleButtonTap != null)
				OnDoubleButtonTap(this);
		}
	}
}
