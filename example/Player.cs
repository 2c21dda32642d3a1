using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// What a player's finger does for "steer": each frame it drags toward the centre of the next
    /// ring ahead of the ball (a ring or a bonus ring, else the finish platform's bullseye), as far
    /// as a finger moves in one frame.
    /// </summary>
    public static class Player
    {
        const float maxStepPerFrame = 0.2f;

        public static float SteerPixels()
        {
            var ball = Object.FindObjectOfType<BallController>();
            if (ball == null)
            {
                return 0;
            }
            var side = (Transform)typeof(BallController)
                .GetField("ballSideControl", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ball);
            var target = NextTarget(ball.transform);
            if (target == null)
            {
                return 0;
            }
            // A ring stands on the road's centre line and its hole slides sideways along the
            // ring's own right, which is the road's right where the ring stands.
            var ring = target.GetComponent<CircleRingHandler>() != null ? target.parent : null;
            float targetX = ring != null
                ? Vector3.Dot(target.position - ring.position, ring.right)
                : Vector3.Dot(target.position - ball.transform.position, ball.transform.right);
            float step = Mathf.Clamp(targetX - side.localPosition.x, -maxStepPerFrame, maxStepPerFrame);
            return step * Screen.width / ball.SideForce;
        }

        static Transform NextTarget(Transform ball)
        {
            // A ring stays the target until the ball is clear of its rim.
            var targets = Object.FindObjectsOfType<CircleRingHandler>().Select(h => h.transform)
                .Concat(Object.FindObjectsOfType<LevelUpRingPoolable>().Select(r => r.transform))
                .Select(t => new { t, ahead = Vector3.Dot(t.position - ball.position, ball.forward) })
                .Where(x => x.ahead > -1f && x.ahead < 40f)
                .OrderBy(x => x.ahead)
                .Select(x => x.t);
            var next = targets.FirstOrDefault();
            if (next != null)
            {
                return next;
            }
            var platform = Object.FindObjectOfType<FinishPlatformHandler>();
            return platform == null ? null : (Transform)typeof(FinishPlatformHandler)
                .GetField("bullseye", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(platform);
        }
    }
}
