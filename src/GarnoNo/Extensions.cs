using System.Globalization;
using UnityEngine;

namespace GarnoNo {
	/// <summary>
	/// Small helpers on engine and number types.
	/// </summary>
	public static class Extensions {
		private static readonly string[] abbreviations = { "", "K", "M", "B", "T" };

		public static Color ChangeAlpha(this Color color, float alpha) {
			color.a = alpha;
			return color;
		}

		/// <summary>
		/// Reads the number as 0xRRGGBBAA, so 0xFF0000FF is opaque red.
		/// </summary>
		public static Color32 ToColor(this uint rgba) {
			return new Color32((byte)(rgba >> 24), (byte)(rgba >> 16), (byte)(rgba >> 8), (byte)rgba);
		}

		public static Vector2 xy(this Vector3 vector) {
			return new Vector2(vector.x, vector.y);
		}

		public static Vector3 xy0(this Vector2 vector) {
			return new Vector3(vector.x, vector.y, 0f);
		}

		/// <summary>
		/// Shortens with K, M, B and T and at most two decimals: 1500 gives "1.5K", 999 gives "999".
		/// </summary>
		public static string AbbrivateNum(this double number) {
			int index = 0;
			while (System.Math.Abs(number) >= 1000 && index < abbreviations.Length - 1) {
				number /= 1000;
				index++;
			}
			return number.ToString("0.##", CultureInfo.InvariantCulture) + abbreviations[index];
		}

		public static T GetRandom<T>(this T[] array) {
			return array[Random.Range(0, array.Length)];
		}
	}
}
