/*
 * Pooled collectable that flies in local space to MoveTarget, reports RubyValue through
 * OnRubyReach on arrival, then scales away and deactivates. DistortedMovement steps it frame by
 * frame in a coroutine, with a sideways push that fades out. TwoStepMovement chains iTween tweens
 * through message callbacks: a random outward spread, then a move to the target. CleanUp drops the
 * listener and resets the scale so a reused object starts clean.
 */
namespace GarnoNo.RubyFlow
{
	using System.Collections;
	using UnityEngine;
	using UnityEngine.Events;

	public class Ruby : PoolableObject
	{
		public Vector2	MoveTarget;
		public double	RubyValue;

		[Header("Distorted Movement")]
		public DistortedMovementSettings	DistortedMovementSettings;

		[Header("Two Step Movement")]
		public TwoStepMovementSettings		TwoStepMovementSettings;

		public UnityAction<double>	OnRubyReach;

		float	distortionMagnitude;

		public void DistortedMovement()
		{
			StartCoroutine(DistortedFlowRoutine());
		}

		public void TwoStepMovement()
		{
			TwoStepFlowRoutine();
		}

		IEnumerator DistortedFlowRoutine()
		{
			// Zero scale hides the ruby during the start delay.
			transform.localScale	= Vector3.zero;
			yield return new WaitForSeconds(DistortedMovementSettings.Delay);

			transform.localScale	= Vector3.one;

			var hash	= iTween.Hash(
				"name",			"SpreadScale",
				"scale",		Vector3.zero,
				"time",			0.1f,
				"easetype",		iTween.EaseType.easeInSine);

			iTween.ScaleFrom(gameObject, hash);

			StartCoroutine(DistortionDiminishRoutine());

			Vector2 dirToTarget	= (MoveTarget - transform.localPosition.xy());
			// Stops once within 3 units of the target, since 3 squared is 9.
			while(dirToTarget.sqrMagnitude > 9)
			{
				Vector2 distortion		= DistortedMovementSettings.DistortionDirection.normalized * distortionMagnitude;
				// Slows the approach inside 100 units; for example, 50 units away gives 0.5.
				float targetMagnitude	= Mathf.Clamp01(dirToTarget.magnitude / 100);

				// Uses a fixed 1/60 step per frame rather than frame time, so at Speed 1000 and
				// full factor it moves about 16.7 units each frame however fast frames come.
				Vector2 move	= (dirToTarget.normalized + distortion) * DistortedMovementSettings.Speed * targetMagnitude * (1f / 60);
				transform.localPosition	+= move.xy0();

				yield return null;
				dirToTarget				= (MoveTarget - transform.localPosition.xy());
			}

			if(OnRubyReach != null)
				OnRubyReach(RubyValue);

			FadeOut();
		}

		/// <summary>
		/// Fades this flight's distortion from the settings' DistortionMagnitude, which stays as it
		/// is for any later flight of this object.
		/// </summary>
		IEnumerator DistortionDiminishRoutine()
		{
			float timer		= 0;
			float baseDistortion			= DistortedMovementSettings.DistortionMagnitude;
			distortionMagnitude				= baseDistortion;
			// Fade times of 0.1 or less skip the fade, so the full magnitude stays for the whole
			// flight; with a 1 s fade, half the magnitude remains at 0.5 s.
			while(timer < DistortedMovementSettings.DistortionFadeTime && DistortedMovementSettings.DistortionFadeTime > 0.1f)
			{
				float t			= timer / DistortedMovementSettings.DistortionFadeTime;
				distortionMagnitude	= Mathf.Lerp(baseDistortion, 0, t);

				timer			+= TimeManager.DeltaTime;
				yield return null;
			}

			if(DistortedMovementSettings.DistortionFadeTime > 0.1f)			// Almost 0, just ignore
				distortionMagnitude	= 0;
		}


		void TwoStepFlowRoutine()
		{
			var	settings	= TwoStepMovementSettings;
			float spreadSpeed		= Random.Range(settings.SpreadMinSpeed, settings.SpreadMaxSpeed);
			// A zero SpreadDirection normalizes to zero, which leaves the spread target at the
			// start position.
			Vector2 targetPosition	= settings.SpreadDirection.normalized * spreadSpeed;
			targetPosition			+= transform.localPosition.xy();			// change to local

			var hash	= iTween.Hash(
				"name",			"Spread",
				"x",			targetPosition.x,
				"y",			targetPosition.y,
				"islocal",		true,
				"time",			settings.SpreadTime,
				"delay",		settings.Delay,
				"easetype",		settings.SpreadEaseType,
				"oncomplete",	"OnSpreadComplete",
				"onstart",		"OnSpreadStart"
				);

			iTween.MoveTo(gameObject, hash);

			// Uses the same time, delay and easing as the spread, so the ruby grows from nothing
			// while it moves out.
			hash	= iTween.Hash(
					"name",			"SpreadScale",
					"scale",		Vector3.zero,
					"time",			settings.SpreadTime,
					"delay",		settings.Delay,
					"easetype",		settings.SpreadEaseType);

			iTween.ScaleFrom(gameObject, hash);
		}

		public void OnSpreadStart()
		{
		}

		/// <summary>
		/// Public because iTween calls it by message when the spread ends.
		/// </summary>
		public void OnSpreadComplete()
		{
			var	settings	= TwoStepMovementSettings;

			var hash	= iTween.Hash(
				"name",			"TwoStepMove",
				"x",			MoveTarget.x,
				"y",			MoveTarget.y,

				"islocal",		true,
				"time",			settings.MoveTime,

				"easetype",		settings.MoveEaseType,
				"oncomplete",	"OnMoveComplete"
				);

			iTween.MoveTo(gameObject, hash);
		}

		public void OnMoveComplete()
		{
			// Fires before the fade-out, so listeners get the value as the ruby arrives.
			if(OnRubyReach != null)
				OnRubyReach(RubyValue);

			FadeOut();
		}

		void FadeOut()
		{
			var hash    = iTween.Hash(
				"name", "FadeOut",
				"time", 0.2f,
				"scale", Vector3.zero,
				"easetype", iTween.EaseType.easeInBack,
				"oncomplete", "OnComplete"
				);

			iTween.ScaleTo(gameObject, hash);
		}

		public void OnComplete()
		{
			Deactivate();
		}

		public override void Init()
		{
		}

		public override void CleanUp()
		{
			StopParticle();
			// Resets the scale that FadeOut left at zero, ready for the next use.
			transform.localScale = Vector3.one;

			OnRubyReach	= null;
		}

		void StartParticle()
		{
			particleSystem.Clear();
			particleSystem.Play();
		}

		void StopParticle()
		{
			if(particleSystem != null)
				particleSystem.Stop();
		}

		public void SetLayerSettings(int layerID, int orderlayer)
		{
			// Moves the particles to the given sorting layer and order.
			var pRenderer   = particleSystem.GetComponent<ParticleSystemRenderer>();
			pRenderer.sortingLayerID = layerID;
			pRenderer.sortingOrder = orderlayer;
		}
	}


	[System.Serializable]
	public class TwoStepMovementSettings
	{
		public float	SpreadTime          = 1f;
		public float	Delay;
		public Vector2	SpreadDirection     = Vector2.zero;
		public float	SpreadMinSpeed      = 25f;
		public float	SpreadMaxSpeed      = 100f;

		public float	MoveTime            = 1f;
		public iTween.EaseType	SpreadEaseType;
		public iTween.EaseType	MoveEaseType;
	}
}
