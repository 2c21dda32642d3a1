using UnityEngine;

namespace GarnoNo {
	/// <summary>
	/// A colour as hue, saturation, value and alpha, each 0 to 1. It is a value type, so a copy can
	/// be shifted without touching the original. A hue outside 0 to 1 wraps round when it turns
	/// back into a Color.
	/// </summary>
	public struct ColorHSV {
		public float h;
		public float s;
		public float v;
		public float a;

		public ColorHSV(float h, float s, float v, float a = 1f) {
			this.h = h;
			this.s = s;
			this.v = v;
			this.a = a;
		}

		public ColorHSV(Color color) {
			Color.RGBToHSV(color, out h, out s, out v);
			a = color.a;
		}

		public Color ToColor() {
			Color color = Color.HSVToRGB(Mathf.Repeat(h, 1f), s, v);
			color.a = a;
			return color;
		}

		/// <summary>
		/// Blends each of h, s, v and a on its own, with t clamped to 0..1.
		/// </summary>
		public static ColorHSV Lerp(ColorHSV from, ColorHSV to, float t) {
			t = Mathf.Clamp01(t);
			return new ColorHSV(Mathf.Lerp(from.h, to.h, t), Mathf.Lerp(from.s, to.s, t),
				Mathf.Lerp(from.v, to.v, t), Mathf.Lerp(from.a, to.a, t));
		}

		public static implicit operator ColorHSV(Color color) {
			return new ColorHSV(color);
		}

		public static implicit operator Color(ColorHSV color) {
			return color.ToColor();
		}
	}
}
