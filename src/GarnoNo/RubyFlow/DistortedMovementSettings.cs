/*
 * Inspector tuning for Ruby's distorted flight: start delay, sideways push and its fade time, and
 * speed.
 */
namespace GarnoNo.RubyFlow
{
	using UnityEngine;

	[System.Serializable]
	public class DistortedMovementSettings
	{
		public Vector2	DistortionDirection;
		public float	Delay;
		public float	DistortionMagnitude  = 1f;
		public float	DistortionFadeTime   = 1f;
		public float	Speed               = 1000f;
	}
}
