/*
 * Covers the screen with paint splashes tinted near the ball colour when a run ends, and shrinks
 * them away on revive.
 */
using UnityEngine;
using UnityEngine.UI;
using GarnoNo;

public class GameOverScreenSplash : RGMonoBehaviour {

	[SerializeField]
	Sprite[] PossibleSprites;

	[SerializeField] private Image[] Images;

	public void Splash(){
		var ballColor = new ColorHSV(MonoSingleton<GameManager>.Instance.BallColor);
		ColorHSV colorA = ballColor;
		ColorHSV colorB = ballColor;

		// Shifts the hue by the settings rate in each direction. Each image gets a random blend of
		// the two, so with rate 0.1 every hue falls within 0.1 of the ball's.
		colorA.h += MonoSingleton<GameManager>.Instance.Settings.BallSplashDropHueDistortionRate;
		colorB.h -= MonoSingleton<GameManager>.Instance.Settings.BallSplashDropHueDistortionRate;

		foreach (Image img in Images)
		{
			img.sprite = PossibleSprites.GetRandom();
			img.color = ColorHSV.Lerp(colorA, colorB, Random.value);
			// Each image starts at scale zero and pops to full size after a random 0.1–0.2 second
			// delay, so they do not all appear together.
			img.transform.localScale = Vector3.zero;

			iTween.ScaleTo(img.gameObject, iTween.Hash(
				"scale", Vector3.one,
					"time", 0.2f,
					"easetype", iTween.EaseType.easeOutBack,
					"delay", Random.Range(0.1f,0.2f)
			));

			img.GetComponent<ScreenSplash>().FadeOut();
		}

	}

	public void Revive(){
		foreach (Image img in Images)
		{
			iTween.ScaleTo(img.gameObject, iTween.Hash(
				"scale", Vector3.zero,
					"time", 0.8f,
					"easetype", iTween.EaseType.easeInSine,
					"delay", Random.Range(0.1f,0.2f)
			));
		}
	}
}
