/*
 * When the ball enters this trigger, it awards a perfect and hides the trigger so it scores only
 * once. It then shows the perfect on the top bar and plays a haptic that grows with the perfect
 * count.
 */
using GarnoNo;
using UnityEngine;

public class PerfectPoints : RGMonoBehaviour
{
    #region ONTRIGGEREVENTS
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Ball")
        {         
            BallAnim ball = other.GetComponent<BallAnim>();
            
            // A dead ball earns nothing.
            if (ball.IsDead)
            {
                return;
            }
            
            ball.BallPerfect();
            
            GameManager.Instance.OnPerfect();
            
           		
            gameObject.SetActive(false);
            
            GameManager.Instance.ShowPerfectOnTopBar();
            
            			
			// A count of 1 gives a light impact, 2 gives a medium impact, and 3 or more gives a
			// heavy one. A count of zero gives none.
			if(GameManager.Instance.perfectPoints == 1) GarnoNo.Haptic.RubyHapticManager.Haptic(GarnoNo.Haptic.HapticTypes.LightImpact);
			if(GameManager.Instance.perfectPoints == 2) GarnoNo.Haptic.RubyHapticManager.Haptic(GarnoNo.Haptic.HapticTypes.MediumImpact);
			if(GameManager.Instance.perfectPoints >= 3) GarnoNo.Haptic.RubyHapticManager.Haptic(GarnoNo.Haptic.HapticTypes.HeavyImpact);
			
			                 
        }
    }

	#endregion

}
