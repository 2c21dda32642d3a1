/*
 * Each frame it sets the ball's local height and squash scale from curves sampled at BounceAnimT
 * or LeapAnimT, with IsLeaping choosing the curve set. Bounces and trigger contacts are passed on
 * to BallController, and trigger contacts are dropped once the ball is dead.
 */
using UnityEngine;

public class BallAnim : GarnoNo.RGMonoBehaviour
{
	[Header("Bouncing Curves") ]
	[SerializeField] AnimationCurve ballY, ballScaleX, ballScaleY;
	[SerializeField] float scaleSetting;
	[Range(0, 1)] public float BounceAnimT;

	[Header("Leaping Curves") ]
	[SerializeField] AnimationCurve leapBallY;
	[SerializeField] AnimationCurve leapBallScaleX, leapBallScaleY;

	public bool IsLeaping;
	[SerializeField] float leapScaleSetting;

	[Range(0, 1)] public float LeapAnimT;
	[Space(10) ]
	[SerializeField] BallController ball;
	public bool IsDead { get { return ball.IsDead; } }
	bool hasSpawned;

	public void OnBallBounce()
	{
		ball.OnBallBounce();
	}

	void OnTriggerEnter(Collider other)
	{
		if (ball.IsDead)
			return;
		
		ball.TriggerEntered(other);
	}

	void Update()
	{
		if (IsLeaping)
		{ 
			HandleLeaping();  
		}
		else
		{ 
			HandleBouncing();  
		}
	}

	void HandleLeaping()
	{
		Vector3 pos = transform.localPosition;
		pos.y = leapBallY.Evaluate(LeapAnimT);
		transform.localPosition = pos;

		Vector3 scale = transform.localScale;
		scale.x = leapBallScaleX.Evaluate(LeapAnimT) * leapScaleSetting;
		scale.y = leapBallScaleY.Evaluate(LeapAnimT) * leapScaleSetting;
		scale.z = .33f * leapScaleSetting;
		// z is fixed at 0.33 of the setting and the whole scale is tripled. With curves at 1 and a
		// setting of 1 this gives (3, 3, 0.99).
		transform.localScale = scale * 3;
	}

	void HandleBouncing()
	{
		Vector3 pos = transform.localPosition;
		// Bounce height is doubled, but leap height is used as sampled.
		pos.y = ballY.Evaluate(BounceAnimT) * 2;
		transform.localPosition = pos;

		Vector3 scale = transform.localScale;
		scale.x = ballScaleX.Evaluate(BounceAnimT) * scaleSetting;
		scale.y = ballScaleY.Evaluate(BounceAnimT) * scaleSetting;
		scale.z = .33f * scaleSetting;
		transform.localScale = scale * 3;

		// Fires inside the window t in (0.06, 0.14). hasSpawned limits this to one call per entry:
		// at t = 0.07 it fires, at 0.10 it does not fire again, and at 0.2 it re-arms.
		if (Mathf.Abs(BounceAnimT - .1f) < .04f)
		{ 
			if (!hasSpawned) 
			{
				OnBallBounce(); 
				hasSpawned = true;
			}
		}
		else
		{
			hasSpawned = false;
		}
	}

	public void ChangeColor(Color color)
	{ 
		// Changing sharedMaterial recolors every renderer that shares this material.
		meshRenderer.sharedMaterial.color = color; 
	}

	public void BallPop()
	{ 
		meshRenderer.enabled = false; 
	}

	public void BallRevive()
	{ 
		meshRenderer.enabled = true; 
	}

	public void BallPerfect()
	{ 
		ball.PerfectParticleSplash(false, false); 
	}

	public void BallLevelUpSphere(bool isFinal)
	{
		ball.PerfectParticleSplash(true, isFinal);
	}
}
