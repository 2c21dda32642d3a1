using System.Globalization;
using UnityEngine;

namespace GarnoNo {
	/// <summary>
	/// The player's saved data: best score and currency, kept in PlayerPrefs. The taken instance
	/// lives across scene loads, so values held only in memory (as in SJUserDataManager) carry
	/// over to the reloaded scene. A copy that a reloaded scene brings along removes itself.
	/// </summary>
	public class RGUserDataManager : MonoSingleton<RGUserDataManager> {
		private static readonly string HighScoreKey	= "HighScore";
		private static readonly string CurrencyKey	= "Currency";

		private double highScore;
		private double currency;

		public double HighScore {
			get { return highScore; }
		}

		/// <summary>
		/// Every change is saved at once. PlayerPrefs has no double, so it is kept as a string that
		/// round-trips exactly.
		/// </summary>
		public double Currency {
			get { return currency; }
			set {
				currency = value;
				PlayerPrefs.SetString(CurrencyKey, currency.ToString("R", CultureInfo.InvariantCulture));
			}
		}

		void Awake() {
			if (Instance != this)
				Destroy(gameObject);
		}

		public override void Init() {
			DontDestroyOnLoad(gameObject);
			highScore	= LoadDouble(HighScoreKey);
			currency	= LoadDouble(CurrencyKey);
		}

		/// <summary>
		/// Keeps the best score: a lower score than the saved one changes nothing.
		/// </summary>
		public void AddNewScore(double score) {
			if (score <= highScore)
				return;

			highScore = score;
			PlayerPrefs.SetString(HighScoreKey, highScore.ToString("R", CultureInfo.InvariantCulture));
		}

		double LoadDouble(string key) {
			return double.Parse(PlayerPrefs.GetString(key, "0"), CultureInfo.InvariantCulture);
		}
	}
}
