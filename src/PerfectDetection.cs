/*
 * Reacts when the ball's trigger enters a ring. A ring whose sphere is still active counts as a
 * failed perfect: it breaks, turns to the missed material and falls. Any other ring animates,
 * changes material and plays its note. A bonus ring is handed to the ball controller only while
 * its sphere is active.
 */
using GarnoNo;
using UnityEngine;

public class PerfectDetection : RGMonoBehaviour
{
    [SerializeField] private BallController ballController = null;

    private void OnTriggerEnter (Collider other)
    {
        // Once the ball is dead, no ring is scored.
        if (ballController.IsDead) return;
        
        if (other.gameObject.tag == "Ring")
        {
            CirclePoolable circle = other.gameObject.GetComponent<CircleRingHandler>().Circle;
            circle.RingPassed();
            if (circle.IsSphereActive())
            {
                GameManager.Instance.OnPerfectFail();
                // Resets the shared note counter to zero after a failed perfect.
                CirclePoolable.CurrentNote = 0;
                if (!GameManager.Instance.IsGameOver)
                    SoundManager.PlaySound(AudioTypes.Break);
                
                circle.BreakRing();
                
                circle.CircleChangeMatToMissed();
                circle.RingFall();

            }
            else
            {
                circle.CircleTween();
                circle.CircleChangeMat();
                CirclePoolable.PlayRingPassedSound();
            }
            
        }

        //Bonus Points
        if (other.tag == "BonusRing")
        {
            if (other.GetComponent<BonusRingHandler>().Ring.IsSphereActive ())
            {
                ballController.TriggerEntered(other);
            }
        }

    }
}
