/*
 * Works out a currency award for the time the player was away and shows it either in a popup or
 * through a short-term callback. The last-online time is kept in PlayerPrefs as a UTC file-time
 * string and read lazily on first access. Callers set the rate, the cap and the display threshold
 * and add callbacks through chained methods before calling ShowOfflineEarnings, because every
 * value left unset is zero and yields a zero award. Elapsed seconds are clamped, passed through an
 * optional modifier, multiplied by the rate, reported, and then either shown in a popup whose
 * button events come back to the collect methods or sent to the short-term callback.
 */
using System;

using UnityEngine;

using GarnoNo.Popup;

namespace GarnoNo {
	public class OfflineEarningsHandler : MonoBehaviour {
		[SerializeField]
		PopupOfflineEarnings offlineEarningsPopUpTemplate;

		[SerializeField]
		Transform RubyPosition;

		[SerializeField]
		float AnimTime = 2f;

		CanvasGroup _cg;

		bool isTimestampLoaded = false;

		/// <summary>
		/// PlayerPrefs key holding the last-online time as the decimal string of its UTC file-time
		/// tick count.
		/// </summary>
		static readonly string TimestampKey = "Timestamp";
		DateTime timestamp;
		double rubiesToCollect;

		double maximumSecondsAllowed;
		double rubiesPerSecond;
		double minimumSecondsToShowPanel;

		/// <summary>
		/// Multicast callbacks that each Add method appends to with +=, so adding the same handler
		/// twice makes it run twice.
		/// </summary>
		UnityEngine.Events.UnityAction<double> OnCollectButtonPress;
		UnityEngine.Events.UnityAction<GarnoNo.Popup.PopupBase> OnCollectDoubleButtonPress;
		UnityEngine.Events.UnityAction<double> OnCalculationFinish;
		UnityEngine.Events.UnityAction<double> OnShortTermEarnings;

		//Overrides
		public delegate bool UnityAction();
		/// <summary>
		/// When this returns true, the popup is skipped in favour of the short-term callback; with
		/// several handlers combined by +=, only the last handler's return value counts, which also
		/// holds for the two delegates below.
		/// </summary>
		UnityAction ShortTermOverride;
		public delegate double UnityAction_double(double value);
		UnityAction_double CalculationModify;
		public delegate double ExtraSecondsOverride(DateTime timestamp);
		ExtraSecondsOverride ExtraSecondsOverrideMethod;

		#region Properties
		public DateTime Timestamp {
			get {
				// With no saved key the default is the current time, so a first launch measures
				// about zero seconds, gets no award and shows nothing.
				if (!isTimestampLoaded) {
					long ftime = Convert.ToInt64(PlayerPrefs.GetString(TimestampKey, DateTime.UtcNow.ToFileTimeUtc().ToString()));
					isTimestampLoaded = true;
					timestamp = DateTime.FromFileTimeUtc(ftime);
				}
				
				return timestamp;
			}
			set {
				PlayerPrefs.SetString(TimestampKey, value.ToFileTimeUtc().ToString());
				timestamp = value;
			}
		}

		/// <summary>
		/// Example: away 10800 s with a cap of 7200 gives 7200, and a clock set backwards gives 0;
		/// extra seconds are added after the cap, so the total can go over it.
		/// </summary>
		double elapsedSeconds {
			get {
				DateTime lastOnlineTime = Timestamp;

				double result = DateTime.UtcNow.Subtract(lastOnlineTime).TotalSeconds;
				result = result <= 0 ? 0 : result;

				result = result <= maximumSecondsAllowed ? result : maximumSecondsAllowed;

				if (ExtraSecondsOverrideMethod != null)
					result += ExtraSecondsOverrideMethod.Invoke(lastOnlineTime);

				return result;
			}
		}
		CanvasGroup cg {
			get {
				if (_cg == null)
					_cg = GetComponent<CanvasGroup>();
				return _cg;
			}
		}

		/// <summary>
		/// Stays non-null while a popup is open, so later calls take the short-term path instead of
		/// stacking a second popup.
		/// </summary>
		PopupOfflineEarnings previousPopup = null;

		#endregion

		#region Assigning Callback Methods

		/// <summary>
		/// Every Add and Set method returns this, so configuration calls can be chained.
		/// </summary>
		public OfflineEarningsHandler AddOnCollectButtonPress(UnityEngine.Events.UnityAction<double> callback) {
			OnCollectButtonPress += callback;
			return this;
		}

		public OfflineEarningsHandler AddOnCollectDoubleButtonPress(UnityEngine.Events.UnityAction<GarnoNo.Popup.PopupBase> callback) {
			OnCollectDoubleButtonPress += callback;
			return this;
		}

		public OfflineEarningsHandler AddOnShortTermEarnings(UnityEngine.Events.UnityAction<double> callback) {
			OnShortTermEarnings += callback;
			return this;
		}

		public OfflineEarningsHandler AddOnCalculationFinish(UnityEngine.Events.UnityAction<double> callback) {
			OnCalculationFinish += callback;
			return this;
		}


		public OfflineEarningsHandler AddShortTermOverride(UnityAction callback) {
			ShortTermOverride += callback;
			return this;
		}

		public OfflineEarningsHandler AddCalculationModify(UnityAction_double callback) {
			CalculationModify += callback;
			return this;
		}

		public OfflineEarningsHandler AddExtraSecondsOverride(ExtraSecondsOverride callback) {
			ExtraSecondsOverrideMethod += callback;
			return this;
		}

		#endregion

		#region Set Methods

		public OfflineEarningsHandler SetMaximumSecondsAllowed(double seconds) {
			maximumSecondsAllowed = seconds;
			return this;
		}

		public OfflineEarningsHandler SetRubiesPerSecond(double rps) {
			rubiesPerSecond = rps;
			return this;
		}

		public OfflineEarningsHandler SetMinimumSecondsToShowPanel(double seconds) {
			minimumSecondsToShowPanel = seconds;
			return this;
		}

		#endregion

		public Transform GetRubyTransform() {
			return RubyPosition;
		}

		public void ShowOfflineEarnings(bool isOnStart, bool collectDoubleEnabled = false) {
			double seconds = elapsedSeconds;

			// OnCalculationFinish hears every result, including zero, before the method decides
			// whether anything is shown.
			double rubiesAwards = CalculateEarnings(seconds, isOnStart);
			if (OnCalculationFinish != null)
				OnCalculationFinish.Invoke(rubiesAwards);
			else
				Debug.Log("OnCalculationFinish not assigned!");

			// A zero award returns before rubiesToCollect is updated, so the collect callbacks
			// keep whatever amount was stored earlier.
			if (rubiesAwards <= 0)
				return;

			rubiesToCollect = rubiesAwards;
			
			// The short-circuit means ShortTermOverride runs only when no popup is open and enough
			// seconds have passed.
			if (previousPopup != null || seconds < minimumSecondsToShowPanel || (ShortTermOverride != null && ShortTermOverride.Invoke())) {
				ShortTermEarnings();

				return;
			}
			
			// Popup events are wired before it is shown; IsOnStart, the amount and the double flag
			// are set after PopupManager.Show.
			PopupOfflineEarnings popup = GameObject.Instantiate<PopupOfflineEarnings>(offlineEarningsPopUpTemplate);
			popup.OnButtonTap +=	CollectPressed;
			popup.OnDoubleButtonTap += CollectDoublePressed;
			popup.OnClose +=		OnPopupClose;
			popup.AnimTime = AnimTime;
			MonoSingleton<PopupManager>.Instance.Show(popup, 0f, false);
			popup.IsOnStart = isOnStart;
			popup.Init(rubiesToCollect);
			popup.collectDoubleEnabled = collectDoubleEnabled;
			previousPopup = popup;
		}

		void ShortTermEarnings() {
			if (OnShortTermEarnings != null)
				OnShortTermEarnings.Invoke(rubiesToCollect);
			else
				Debug.LogWarning("OnShortTermEarnings not assigned!");
		}

		double CalculateEarnings(double seconds, bool isOnStart) {
			if (CalculationModify != null)
				seconds = CalculationModify.Invoke(seconds);

			// Example: 0.5 per second over 7200 seconds gives 3600.
			return rubiesPerSecond * seconds;
		}

		/// <summary>
		/// Passes the amount stored by the last non-zero calculation, not a fresh one.
		/// </summary>
		public void CollectPressed() {
			if (OnCollectButtonPress != null)
				OnCollectButtonPress.Invoke(rubiesToCollect);
			else
				Debug.LogWarning("OnCollectButtonPress not assigned!");
		}

		public void CollectDoublePressed(PopupBase sender) {
			if(OnCollectDoubleButtonPress != null)
				OnCollectDoubleButtonPress.Invoke(sender);
			else
				Debug.LogWarning("OnCollectButtonPress not assigned!");
		}

		/// <summary>
		/// Clearing the reference lets the next ShowOfflineEarnings open a new popup.
		/// </summary>
		public void OnPopupClose(PopupBase sender) {
			previousPopup = null;
		}

		#region Save on Quit

		/// <summary>
		/// Saving the quit time gives the next session its starting point for measuring time away.
		/// </summary>
		void OnApplicationQuit() {
			SetTimestamp();
		}

		/// <summary>
		/// Can also be called at other moments to reset the away-time baseline to now.
		/// </summary>
		public void SetTimestamp() {
			Timestamp = DateTime.UtcNow;
		}

		#endregion
	}

}
