// Stand-in for Unity's UnityEngine.Object: names, "fake null" for destroyed objects, Instantiate (a deep
// clone of a whole hierarchy, see Cloner), Destroy, DontDestroyOnLoad and FindObjectOfType over live objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private static int nextId;

        [StandInNoCopy]
        internal int instanceId = ++nextId;

        [StandInNoCopy]
        internal bool destroyed;

        private string m_Name = "";

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return (object)o != null && !o.destroyed;
        }

        internal Object CloneRaw()
        {
            var copy = (Object)MemberwiseClone();
            copy.instanceId = ++nextId;
            copy.destroyed = false;
            return copy;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Instantiate(original, null, true, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent, false, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Instantiate(original, null, true, position, rotation);
        }

        // At the end of the frame.
        public static void Destroy(Object obj)
        {
            if ((object)obj != null)
                StandInHost.ScheduleDestroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            StandInHost.DestroyNow(obj);
        }

        /// <summary>
        /// Called on a child, this stub marks the child's root as kept. Unity instead accepts only
        /// root objects, or components on them, and gives a warning for any other object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
                go.transform.root.gameObject.dontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var found in Find(typeof(T)))
                return (T)found;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (var found in Find(typeof(T)))
                list.Add((T)found);
            return list.ToArray();
        }

        private static IEnumerable<Object> Find(Type type)
        {
            foreach (var go in StandInHost.objects.ToArray())
            {
                if (!StandInHost.IsLive(go) || !go.activeInHierarchy)
                    continue;
                if (type.IsInstanceOfType(go))
                    yield return go;
                foreach (var c in go.components.ToArray())
                {
                    if (type.IsInstanceOfType(c))
                        yield return c;
                }
            }
        }
    }
}
