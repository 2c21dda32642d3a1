// Stand-in for Unity's GameObject: name, tag, active state, its Transform and components, and
// SendMessage to every method of that name on its MonoBehaviours.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool template, dontDestroy, deferred;
        private Transform m_Transform;
        private bool m_Active = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            SetTransform(Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform());
            this.components.Add(m_Transform);
            StandInHost.Register(this, StandInHost.building);
            foreach (var type in components)
                AddComponent(type);
        }

        // An empty shell for Instantiate, filled by Cloner.
        internal GameObject(GameObject source)
        {
            name = source.name;
            tag = source.tag;
            m_Active = source.m_Active;
            StandInHost.Register(this, true);
        }

        internal void SetTransform(Transform t)
        {
            m_Transform = t;
            t.m_GameObject = this;
        }

        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws when the tag is not defined in
        /// its tag manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_Active; }
        }

        public bool activeInHierarchy
        {
            get { return m_Active && (m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (m_Active == value)
                return;
            bool was = activeInHierarchy;
            m_Active = value;
            StandInHost.ActiveChanged(this, was);
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type.IsInstanceOfType(m_Transform))
                return m_Transform;
            if (type == typeof(RectTransform))
            {
                var rect = new RectTransform();
                m_Transform.MoveTo(rect);
                components[0] = rect;
                SetTransform(rect);
                return rect;
            }
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (required.m_Type0 != null && !required.m_Type0.IsAbstract && GetComponent(required.m_Type0) == null)
                    AddComponent(required.m_Type0);
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb && StandInHost.IsLive(this) && activeInHierarchy)
                mb.Activate();
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
            {
                if (c is T found)
                    return found;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in components)
            {
                if (type.IsInstanceOfType(c))
                    return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in components)
            {
                if (c is T found)
                    list.Add(found);
            }
            return list.ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            CollectInChildren(m_Transform, includeInactive, list);
            return list.ToArray();
        }

        private static void CollectInChildren<T>(Transform t, bool includeInactive, List<T> into)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy)
                return;
            into.AddRange(t.gameObject.GetComponents<T>());
            foreach (var child in t.m_Children)
                CollectInChildren(child, includeInactive, into);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        // Messages reach only active objects, as in Unity; a method may take the value or no argument.
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy)
                return;
            bool received = false;
            foreach (var c in components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed)
                    continue;
                var method = MonoBehaviour.FindMethod(mb.GetType(), methodName, value == null ? 0 : 1)
                    ?? MonoBehaviour.FindMethod(mb.GetType(), methodName, value == null ? 1 : 0);
                if (method == null)
                    continue;
                received = true;
                mb.CallMethod(method, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }
}
