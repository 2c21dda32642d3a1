/*
 * Runs the end-of-level panel. Start hides it and shrinks every element to zero. PopIn later fills
 * in the road number, score and ruby reward, fades the canvas in and scales the elements up one
 * after another. A bullseye finish swaps the early ruby pop for a bullseye stamp animation, which
 * pops the rubies when it lands. While the panel is active, any screen touch restarts the game.
 */
using System.Collections;
using System.Collections.Generic;
using GarnoNo;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LevelFinishUI : RGMonoBehaviour
{
	[SerializeField]
	private TextMeshProUGUI levelText;

	[SerializeField]
	private TextMeshProUGUI completeText;

	[SerializeField]
	private TextMeshProUGUI tapToContinue;

	[SerializeField]
	private TextMeshProUGUI scoreText;

	[SerializeField]
	private TextMeshProUGUI rubyAmountText;

	[SerializeField]
	private GameObject scorePanel;

	[SerializeField]
	private GameObject rubyIcon;

	[SerializeField]
	private ParticleSystem rubyParticles;

	/// <summary>
	/// Filled by the canvasGroup property on first read and reused while it is non-null.
	/// </summary>
	private CanvasGroup _canvasGroup;

	private CanvasGroup canvasGroup
	{
		get
		{
			if (_canvasGroup == null)
			{
				_canvasGroup = GetComponent<CanvasGroup>();
			}
			return _canvasGroup;
		}
	}

	[SerializeField]
	private GameObject extraGemsVisual;

	[SerializeField]
	private Image bullseyeIcon;

	private void Start()
	{
		// Zero scale is the starting point that PopElementIn grows each element from; without it
		// the scale tweens would have nothing to grow.
		levelText.transform.localScale = completeText.transform.localScale = rubyAmountText.transform.localScale = rubyIcon.transform.localScale = scorePanel.transform.localScale = tapToContinue.transform.localScale = Vector3.zero;
		canvasGroup.alpha = 0f;
		gameObject.SetActive(false);
		bullseyeIcon.color = bullseyeIcon.color.ChangeAlpha(0f);
		// The bullseye starts four times too large and fully transparent; BullseyeIconRoutine
		// reads this scale as its start and shrinks it to one.
		bullseyeIcon.transform.localScale = Vector3.one * 4f;
		bullseyeIcon.gameObject.SetActive(false);
	}

	public void PopIn(int levelNumber, bool isBullseye)
	{
		gameObject.SetActive(true);
		// Shows the extra-gems badge when the next game count is a multiple of the setting, e.g.
		// with a setting of 5 and GameCount 4, (4 + 1) % 5 is 0.
		if ((GameManager.Instance.GameCount + 1) % GameManager.Instance.Settings.GameCountBeforeExtraGems == 0)
		{
			extraGemsVisual.SetActive(true);
			extraGemsVisual.transform.localScale = Vector3.zero;
		}
		else
		{
			extraGemsVisual.SetActive(false);
		}
		levelText.text = $"Road {levelNumber}";
		scoreText.text = GameManager.Instance.Score.ToString();
		rubyAmountText.text = $"+{((!isBullseye) ? GameManager.Instance.Settings.NormalFinishRubyAmount : GameManager.Instance.Settings.BullseyeRubyAmount)}";
		float delay = 1f;
		// Canvas fade: alpha goes from 0 to 1 between 1.0 s and 1.5 s, passed through
		// OnAlphaUpdate, and the pops begin as it ends at 1.5 s.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.5f, "delay", delay, "easetype", iTween.EaseType.linear, "onupdate", "OnAlphaUpdate"));
		delay += 0.5f;
		float delayGap = 0.1f;
		float time = 0.2f;
		PopElementIn(levelText.gameObject, time, delay);
		delay += delayGap;
		PopElementIn(completeText.gameObject, time, delay);
		delay += delayGap;
		PopElementIn(scorePanel, time, delay);
		delay += delayGap;
		// Normal timeline: level 1.5 s, complete 1.6 s, score 1.7 s, rubies 1.8 s, extra gems 1.9
		// s, tap prompt 2.0 s; a bullseye finish skips the rubies here, so the later pops move 0.1
		// s earlier.
		if (!isBullseye)
		{
			StartCoroutine(RubyParticleRoutine(delay));
			PopElementIn(rubyIcon, time, delay);
			PopElementIn(rubyAmountText.gameObject, time, delay);
			delay += delayGap;
		}
		PopElementIn(extraGemsVisual, time, delay);
		delay += delayGap;
		PopElementIn(tapToContinue.gameObject, time, delay);
		if (isBullseye)
		{
			bullseyeIcon.gameObject.SetActive(true);
			// The stamp starts with the tap prompt, at 1.9 s, and brings in the rubies only when
			// it lands.
			StartCoroutine(BullseyeIconRoutine(delay));
		}
	}

	private IEnumerator BullseyeIconRoutine(float delay)
	{
		yield return new WaitForSeconds(delay);
		float timer = 0f;
		float animTime = 0.5f;
		bool isSoundPlayed = false;
		Vector3 bullseyeBaseScale = bullseyeIcon.transform.localScale;
		while (timer < animTime)
		{
			timer += TimeManager.DeltaTime;
			float t = timer / animTime;
			float easedT = Ease.EaseInExpo(0f, 1f, t);
			bullseyeIcon.transform.localScale = Vector3.Lerp(bullseyeBaseScale, Vector3.one, easedT);
			bullseyeIcon.color = bullseyeIcon.color.ChangeAlpha(Mathf.Lerp(0f, 1f, easedT));
			// The landing sound fires once, in the last fifth of the animation.
			if (!isSoundPlayed && t > 0.8f)
			{
				isSoundPlayed = true;
				SoundManager.PlaySound(AudioTypes.BullseyeMenu, 1f);
			}
			yield return null;
		}
		// Timer overshoots animTime on the last frame, so the end state is set exactly rather than
		// left to frame timing.
		bullseyeIcon.transform.localScale = Vector3.one;
		bullseyeIcon.color = bullseyeIcon.color.ChangeAlpha(1f);
		// Rubies and their particles appear with no further delay, as the stamp lands.
		PopElementIn(rubyIcon, 0.2f, 0f);
		PopElementIn(rubyAmountText.gameObject, 0.2f, 0f);
		StartCoroutine(RubyParticleRoutine(0f));
	}

	private void PopElementIn(GameObject element, float time, float delay)
	{
		// easeOutBack overshoots past full size before settling; the PopSound message goes to this
		// panel's object when each tween starts, not to the element.
		iTween.ScaleTo(element, iTween.Hash("scale", Vector3.one, "time", time, "onstarttarget", gameObject, "onstart", "PopSound", "delay", delay, "easetype", iTween.EaseType.easeOutBack));
	}

	private IEnumerator RubyParticleRoutine(float delay)
	{
		yield return new WaitForSeconds(delay);
		rubyParticles.Play();
		SoundManager.PlaySound(AudioTypes.RubyGained, 1f);
	}

	private void OnAlphaUpdate(float val)
	{
		canvasGroup.alpha = val;
	}

	private void Update()
	{
		// Checked every frame while the panel is active, including during the pop-in animation.
		if (InputManager.ScreenTouchDown)
		{
			print("Levelfinish touch");
			GameManager.Instance.RestartGame();
		}
	}
}
