using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A path through a list of nodes. Evaluate(0) is the first node and Evaluate(1) the last, with each
/// pair of neighbouring nodes taking an equal share of t.
/// </summary>
public class MovementPath
{
    public struct PathPoint
    {
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 localScale;

        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
    }

    public List<Vector3> PathPositionNodes = new List<Vector3>();
    public List<Quaternion> PathRotationNodes = new List<Quaternion>();

    private List<Transform> pathNodes;

    /// <summary>
    /// Setting the nodes copies their world positions and rotations as they are at that moment.
    /// </summary>
    public List<Transform> PathNodes
    {
        get { return pathNodes; }
        set
        {
            pathNodes = value;
            PathPositionNodes = new List<Vector3>();
            PathRotationNodes = new List<Quaternion>();
            foreach (Transform node in value)
            {
                PathPositionNodes.Add(node.position);
                PathRotationNodes.Add(node.rotation);
            }
        }
    }

    /// <summary>
    /// With 5 nodes, t = 0.25 is the second node and t = 0.3 lies a fifth of the way from the second
    /// to the third.
    /// </summary>
    public PathPoint Evaluate(float t)
    {
        int last = PathPositionNodes.Count - 1;
        float nodeT = Mathf.Clamp01(t) * last;
        int from = Mathf.Clamp(Mathf.FloorToInt(nodeT), 0, Mathf.Max(last - 1, 0));
        int to = Mathf.Min(from + 1, last);
        float lerpT = nodeT - from;

        PathPoint point = new PathPoint();
        point.position = Vector3.Lerp(PathPositionNodes[from], PathPositionNodes[to], lerpT);
        point.rotation = Quaternion.Slerp(PathRotationNodes[from], PathRotationNodes[to], lerpT);
        point.localScale = Vector3.one;
        return point;
    }

    /// <summary>
    /// The path fraction where the bounce that began `bounces` bounces before the one at t began,
    /// never below 0. Time on the path is the fraction times node count / bonesPerSecond, and the
    /// bounce phase is that time times BallJumpAnimSpeed, as BallController runs it. Example: 100
    /// nodes at 10 per second and a jump speed of 2 put t = 0.53 at phase 10.6, and 2 bounces back
    /// is phase 8, which is t = 0.4.
    /// </summary>
    public float GetPreviousBouncePoint(float t, int bounces, float bonesPerSecond)
    {
        float jumpSpeed = GameManager.Instance.Settings.BallJumpAnimSpeed;
        float time = t * PathPositionNodes.Count / bonesPerSecond;
        float bounce = Mathf.Max(Mathf.Floor(time * jumpSpeed) - bounces, 0);
        return bounce / jumpSpeed * bonesPerSecond / PathPositionNodes.Count;
    }
}
