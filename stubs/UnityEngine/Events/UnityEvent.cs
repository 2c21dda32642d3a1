// Stand-in for Unity's UnityEngine.Events: UnityAction delegates and UnityEvents holding persistent
// calls (target object + method name, remapped by Instantiate) and runtime listeners (never cloned).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>
    /// Holds only a target and a method name; Unity's persistent calls also carry a call state and
    /// an argument mode with a serialized argument, so here a persistent call is never switched off
    /// and always gets the event's own arguments.
    /// </summary>
    [Serializable]
    internal class PersistentCall
    {
        public Object target;
        public string methodName;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        // Runtime listeners are kept per event instance outside its fields, so a cloned event starts without them.
        private static readonly ConditionalWeakTable<UnityEventBase, List<Delegate>> runtimeCalls = new ConditionalWeakTable<UnityEventBase, List<Delegate>>();

        [SerializeField]
        private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        private List<Delegate> Calls
        {
            get { return runtimeCalls.GetValue(this, e => new List<Delegate>()); }
        }

        protected void AddCall(Delegate call)
        {
            Calls.Add(call);
        }

        protected void RemoveCall(Delegate call)
        {
            Calls.Remove(call);
        }

        public void RemoveAllListeners()
        {
            Calls.Clear();
        }

        internal void AddPersistentCall(Delegate call)
        {
            if (!(call.Target is Object target))
                throw new ArgumentException("A persistent listener's target must be a UnityEngine.Object");
            m_PersistentCalls.Add(new PersistentCall { target = target, methodName = call.Method.Name });
        }

        // Persistent calls first (skipping destroyed targets), then runtime listeners, as Unity does.
        protected List<T> GetCalls<T>() where T : Delegate
        {
            var result = new List<T>();
            foreach (var call in m_PersistentCalls)
            {
                if (call.target == null)
                    continue;
                var types = typeof(T).GetMethod("Invoke").GetParameters();
                var paramTypes = Array.ConvertAll(types, p => p.ParameterType);
                var method = call.target.GetType().GetMethod(call.methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, paramTypes, null);
                if (method != null)
                    result.Add((T)Delegate.CreateDelegate(typeof(T), call.target, method));
            }
            foreach (var call in Calls)
                result.Add((T)call);
            return result;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction call)
        {
            RemoveCall(call);
        }

        public void Invoke()
        {
            foreach (var call in GetCalls<UnityAction>())
                call();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            RemoveCall(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (var call in GetCalls<UnityAction<T0>>())
                call(arg0);
        }
    }
}

namespace UnityEditor.Events
{
    using UnityEngine.Events;

    // The editor's way to add a serialized (persistent) listener; the host uses it when wiring templates.
    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call)
        {
            unityEvent.AddPersistentCall(call);
        }

        public static void AddPersistentListener<T0>(UnityEvent<T0> unityEvent, UnityAction<T0> call)
        {
            unityEvent.AddPersistentCall(call);
        }
    }
}
