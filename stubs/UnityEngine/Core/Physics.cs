// Stand-in for Unity's Physics: gravity, and trigger contacts (sphere and box colliders, one a trigger)
// found after each frame's Update: OnTriggerEnter(other) goes to both objects when they begin to overlap.
// An object's colliders act as one compound shape, so a contact is entered once per pair of objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        private static HashSet<(GameObject, GameObject)> contacts = new HashSet<(GameObject, GameObject)>();

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        internal static void Reset()
        {
            contacts.Clear();
            gravity = new Vector3(0f, -9.81f, 0f);
        }

        /// <summary>
        /// Trigger contacts here need no Rigidbody on either object, and only OnTriggerEnter is
        /// ever sent. Unity reports a trigger contact only when one of the two objects has a
        /// Rigidbody, and it also sends OnTriggerStay and OnTriggerExit.
        /// </summary>
        internal static void StepTriggers()
        {
            var colliders = new List<Collider>();
            foreach (var go in StandInHost.objects)
            {
                if (!StandInHost.IsLive(go) || !go.activeInHierarchy)
                    continue;
                foreach (var c in go.components)
                {
                    if (c is Collider col && col.enabled && (col is SphereCollider || col is BoxCollider))
                        colliders.Add(col);
                }
            }
            var now = new HashSet<(GameObject, GameObject)>();
            var entered = new List<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if ((!a.isTrigger && !b.isTrigger) || a.gameObject == b.gameObject || !Overlap(a, b))
                        continue;
                    var key = a.gameObject.instanceId < b.gameObject.instanceId ? (a.gameObject, b.gameObject) : (b.gameObject, a.gameObject);
                    if (now.Add(key) && !contacts.Contains(key))
                        entered.Add((a, b));
                }
            }
            contacts = now;
            foreach (var (a, b) in entered)
            {
                SendEnter(a, b);
                SendEnter(b, a);
            }
        }

        private static void SendEnter(Collider self, Collider other)
        {
            if (!self || !other || !self.gameObject.activeInHierarchy)
                return;
            foreach (var c in self.gameObject.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed)
                    mb.Call("OnTriggerEnter", other);
            }
        }

        private static bool Overlap(Collider a, Collider b)
        {
            if (a is BoxCollider && b is SphereCollider)
                return Overlap(b, a);
            if (a is SphereCollider sa)
            {
                Transform t = sa.transform;
                Vector3 c = t.TransformPoint(sa.center);
                Vector3 s = t.lossyScale;
                float r = sa.radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
                if (b is SphereCollider sb)
                {
                    Vector3 s2 = sb.transform.lossyScale;
                    float r2 = sb.radius * Math.Max(Math.Abs(s2.x), Math.Max(Math.Abs(s2.y), Math.Abs(s2.z)));
                    return (sb.transform.TransformPoint(sb.center) - c).sqrMagnitude < (r + r2) * (r + r2);
                }
                Box(b as BoxCollider, out Vector3 bc, out Vector3[] axes, out float[] ext);
                Vector3 closest = bc;
                for (int i = 0; i < 3; i++)
                    closest += axes[i] * Mathf.Clamp(Vector3.Dot(c - bc, axes[i]), -ext[i], ext[i]);
                return (closest - c).sqrMagnitude < r * r;
            }
            Box((BoxCollider)a, out Vector3 ca, out Vector3[] ua, out float[] ea);
            Box((BoxCollider)b, out Vector3 cb, out Vector3[] ub, out float[] eb);
            var tests = new List<Vector3>(ua);
            tests.AddRange(ub);
            foreach (var x in ua)
            {
                foreach (var y in ub)
                    tests.Add(Vector3.Cross(x, y));
            }
            foreach (var axis in tests)
            {
                if (axis.sqrMagnitude < 1e-8f)
                    continue;
                float ra = 0f, rb = 0f;
                for (int i = 0; i < 3; i++)
                {
                    ra += ea[i] * Math.Abs(Vector3.Dot(ua[i], axis));
                    rb += eb[i] * Math.Abs(Vector3.Dot(ub[i], axis));
                }
                if (Math.Abs(Vector3.Dot(cb - ca, axis)) > ra + rb)
                    return false;
            }
            return true;
        }

        // World centre, unit axes and half extents of a box collider.
        private static void Box(BoxCollider box, out Vector3 center, out Vector3[] axes, out float[] extents)
        {
            Transform t = box.transform;
            Quaternion r = t.rotation;
            Vector3 s = t.lossyScale, size = box.size;
            center = t.TransformPoint(box.center);
            axes = new[] { r * Vector3.right, r * Vector3.up, r * Vector3.forward };
            extents = new[] { Math.Abs(size.x * s.x) * 0.5f, Math.Abs(size.y * s.y) * 0.5f, Math.Abs(size.z * s.z) * 0.5f };
        }
    }
}
