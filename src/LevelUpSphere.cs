/*
 * Trigger inside a bonus ring. When the ball passes through, it scores a perfect, marks the ring
 * as won, hides itself and, on the final ring, ends the bonus stage as complete.
 */
using GarnoNo;
using GarnoNo.Haptic;
using UnityEngine;

public class LevelUpSphere : RGMonoBehaviour
{
	public LevelUpRingPoolable Ring;

	private readonly string senderKey = "levelUpSphere";

	private void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Ball")
		{
			other.GetComponent<BallAnim>().BallLevelUpSphere(Ring.IsFinalRing);
			Ring.OnBonusRingCollected();
			GameManager.Instance.OnPerfect();
			Ring.ChangeMaterialSuccess();
			// Hiding the sphere stops a second pass from scoring again.
			gameObject.SetActive(false);
			GameManager.Instance.ShowPerfectOnTopBar();
			// Haptic strength follows perfectPoints as read after OnPerfect: 1 is light, 2 medium,
			// 3 or more heavy, and anything else none.
			if (GameManager.Instance.perfectPoints == 1)
			{
				RubyHapticManager.Haptic(HapticTypes.LightImpact);
			}
			if (GameManager.Instance.perfectPoints == 2)
			{
				RubyHapticManager.Haptic(HapticTypes.MediumImpact);
			}
			if (GameManager.Instance.perfectPoints >= 3)
			{
				RubyHapticManager.Haptic(HapticTypes.HeavyImpact);
			}
			if (Ring.IsFinalRing)
			{
				GameManager.Instance.EndBonusStage(isComplete: true);
			}
		}
	}
}
