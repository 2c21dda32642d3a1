using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The road: the path the ball follows, the segments, the finish platform and the bonus rings.
    /// </summary>
    public class RoadTests
    {
        /// <summary>
        /// Fails when the vectors are 1e-3 or more apart.
        /// </summary>
        static void Near(Vector3 expected, Vector3 actual)
        {
            Assert.True((expected - actual).magnitude < 1e-3f, "expected " + expected + ", got " + actual);
        }

        /// <summary>
        /// A node on the z axis, turned by yaw about y.
        /// </summary>
        static Transform Node(float z, float yaw)
        {
            var node = new GameObject("Node").transform;
            node.position = new Vector3(0, 0, z);
            node.rotation = Quaternion.Euler(0, yaw, 0);
            return node;
        }

        [Fact]
        public void PathEvaluatesBetweenNeighbouringNodes()
        {
            StandInHost.Reset();
            var path = new MovementPath();
            path.PathNodes = new List<Transform> { Node(0, 0), Node(2, 0), Node(4, 90), Node(6, 90), Node(8, 90) };

            // 5 nodes: t = 0.3 is a fifth of the way from node 1 to node 2, so z 2.4 and yaw 18°.
            var point = path.Evaluate(0.3f);
            Near(new Vector3(0, 0, 2.4f), point.position);
            // A yaw of 18° gives forward (sin 18°, 0, cos 18°) = (0.309, 0, 0.951).
            Near(new Vector3(0.309f, 0, 0.951f), point.forward);
            Near(Vector3.up, point.up);
            // t = 1 lands exactly on the last node.
            Near(new Vector3(0, 0, 8), path.Evaluate(1).position);
        }

        [Theory]
        [InlineData(0.53f, 0.4f)] // phase 10.6: bounce 10, two back is 8, at time 4 s
        [InlineData(0.07f, 0f)]   // phase 1.4: two back is before the start
        public void PreviousBouncePointIsTwoBouncesBack_NeverBeforeTheStart(float t, float expected)
        {
            TestHost.StartGame();
            var settings = GameManager.Instance.Settings;
            float speed = settings.BallJumpAnimSpeed;
            // Settings are shared by all tests, so the jump speed is set back in finally even when
            // the assertion fails.
            settings.BallJumpAnimSpeed = 2;
            try
            {
                // 100 nodes at 10 a second.
                var path = new MovementPath { PathPositionNodes = Enumerable.Repeat(Vector3.zero, 100).ToList() };
                // 100 nodes at 10 a second make 10 s of path: for 0.53, the expected time of 4 s
                // is 0.4 of it.
                Assert.Equal(expected, path.GetPreviousBouncePoint(t, 2, 10), 4);
            }
            finally
            {
                settings.BallJumpAnimSpeed = speed;
            }
        }

        [Theory]
        [InlineData(false, 2)]
        [InlineData(true, 1)]
        public void NewSegmentStartsWhereTheDescentLands_AFinalOneShort(bool isFinal, int roads)
        {
            TestHost.StartGame();
            var factory = RoadFactory.Instance;
            var first = factory.CurrentLevel;
            var ball = new GameObject("Ball").transform;
            ball.position = new Vector3(0, 10, 0);
            // A yaw of 90 makes the ball face +x.
            ball.rotation = Quaternion.Euler(0, 90, 0);

            factory.GenerateSegment(ball, isFinal);

            // Down by the stage height 6, forward (+x) by the leap 10 and the extra offset 4.
            var level = factory.CurrentLevel;
            // The old current segment becomes the passed one.
            Assert.Same(first, factory.PassedLevel);
            Near(new Vector3(14, 4, 0), level.StartPosition);
            Near(new Vector3(14, 4, 0), level.Roads[0].transform.position);
            Near(Vector3.right, level.Roads[0].transform.forward);
            // A normal segment has 2 roads and a final one has 1.
            Assert.Equal(roads, level.Roads.Count);
            Assert.NotEmpty(level.MovementPath);
        }

        [Fact]
        public void RoadPartMadeAwayFromTheOrigin_KeepsItsMeshInItsOwnSpace_AndItsTurnedBonesBendIt()
        {
            TestHost.StartGame();
            var prefab = GarnoNo.ObjectPooler.Instance.Prefabs.OfType<RoadPart>().First();

            var road = Object.Instantiate(prefab, new Vector3(5, 0, 0), Quaternion.identity);

            // Width 6 and height 0.5: the first vertex is the bottom-left corner of bone 0.
            Near(new Vector3(-3, -0.5f, 0), road.GetComponent<MeshFilter>().mesh.vertices[0]);
            road.AllBoneRotation = new Vector3(0, 2, 0);
            // RequireReceiver makes the call raise an error if nothing on the object has
            // UpdateBoneRotations.
            road.gameObject.SendMessage("UpdateBoneRotations", SendMessageOptions.RequireReceiver);
            // The road is placed at x 5, so a last inner part past x 6 shows the turned bones bend
            // it.
            Assert.True(road.innerParts.Last().position.x > 6);
        }

        [Fact]
        public void FinishPlatformStandsWhereTheFinalDiveLands()
        {
            TestHost.StartGame();
            var end = new MovementPath.PathPoint { position = new Vector3(1, 2, 3), rotation = Quaternion.Euler(0, 90, 0) };

            var platform = RoadFactory.Instance.GenerateFinishLine(end);

            // The leap 10 × the target scale 2 along the path's forward (+x).
            Near(new Vector3(21, 2, 3), platform.transform.position);
            Near(Vector3.right, platform.transform.forward);
            Assert.True(platform.gameObject.activeInHierarchy);
        }

        [Fact]
        public void BonusRingsLieAheadOneSpacingApart_TheLastOneFinal()
        {
            TestHost.StartGame();
            var factory = RoadFactory.Instance;
            var point = new Vector3(0, 20, 100);

            factory.GenerateBonusRings(point, Quaternion.Euler(0, 90, 0));

            var rings = factory.GetBonusRings();
            Assert.Equal(5, rings.Count);
            float side = 0;
            for (int i = 0; i < rings.Count; i++)
            {
                // Forward is +x: the first ring 10 ahead, then one every 8, each up to 1.5 sideways (z) of the last.
                var offset = rings[i].transform.position - point;
                Assert.Equal(10 + 8 * i, offset.x, 3);
                Assert.Equal(0, offset.y, 3);
                Assert.InRange(offset.z - side, -1.5001f, 1.5001f);
                side = offset.z;
                // Only the fifth ring is final.
                Assert.Equal(i == 4, rings[i].IsFinalRing);
                Assert.Same(factory.RingParent, rings[i].transform.parent);
            }
            // The first ring has no sideways offset.
            Assert.Equal(0, rings[0].transform.position.z - point.z, 3);
        }

        [Fact]
        public void CleanedUpBonusRingsGoBackToThePoolAfterTheShatter()
        {
            TestHost.StartGame();
            var factory = RoadFactory.Instance;
            // Far from the ball, which would collect them.
            var point = new Vector3(0, 50, 500);
            factory.GenerateBonusRings(point, Quaternion.identity);
            var rings = factory.GetBonusRings().ToList();

            factory.CleanUpBonusRings();
            // The shattering rings stay active for 0.5 s and are inactive by 1.1 s.
            TestHost.Seconds(0.5f);
            Assert.All(rings, ring => Assert.True(ring.gameObject.activeSelf));
            TestHost.Seconds(0.6f);
            Assert.All(rings, ring => Assert.False(ring.gameObject.activeSelf));
            // The list is empty once they are back in the pool.
            Assert.Empty(factory.GetBonusRings());

            factory.GenerateBonusRings(point, Quaternion.identity);
            // New rings come from the same pooled objects.
            Assert.All(factory.GetBonusRings(), ring => Assert.Contains(ring, rings));
        }
    }
}
