// Stand-in for Unity's MonoBehaviour: lifecycle methods found by name through reflection (run by
// StandInHost in Unity's order), coroutines and Invoke; a script's exception is logged.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        [StandInNoCopy]
        internal bool awoken, started, enableCalled;

        [StandInNoCopy]
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        [StandInNoCopy]
        internal readonly List<(string name, float time)> invokes = new List<(string, float)>();

        // The most derived method of that name with that many parameters, any visibility.
        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            var key = (type, name, parameters);
            if (methods.TryGetValue(key, out var found))
                return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == parameters && !m.ContainsGenericParameters)
                    {
                        found = m;
                        break;
                    }
                }
            }
            return methods[key] = found;
        }

        internal void Call(string method, params object[] args)
        {
            CallMethod(FindMethod(GetType(), method, args.Length), args);
        }

        internal void CallMethod(MethodInfo method, object[] args)
        {
            if (method == null)
                return;
            try
            {
                if (method.Invoke(this, args) is IEnumerator routine)
                    StartCoroutine(routine);
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException ?? ex);
            }
            catch (ArgumentException ex)
            {
                Debug.LogException(ex);
            }
        }

        internal void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                Call("Awake");
            }
            if (enabled && !enableCalled && !destroyed && gameObject.activeInHierarchy)
            {
                enableCalled = true;
                Call("OnEnable");
            }
        }

        internal void Deactivate(bool stopCoroutines)
        {
            if (enableCalled)
            {
                enableCalled = false;
                Call("OnDisable");
            }
            if (stopCoroutines)
                StopAllCoroutines();
        }

        internal void EnabledChanged()
        {
            if (!awoken || destroyed || !StandInHost.IsLive(gameObject) || !gameObject.activeInHierarchy)
                return;
            if (enabled)
                Activate();
            else
                Deactivate(false);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }

        // Runs the routine at once up to its first yield, as Unity does.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            coroutines.Add(co);
            co.Advance();
            return co;
        }

        // Unity stops by name only coroutines started by name (StartCoroutine(string)), which no script here does.
        public void StopCoroutine(string methodName)
        {
        }

        public void StopAllCoroutines()
        {
            foreach (var co in coroutines.ToArray())
                co.Stop();
        }

        public void Invoke(string methodName, float time)
        {
            invokes.Add((methodName, Time.time + time));
        }

        // Invoke timers run on scaled time, also while the object is inactive, as in Unity.
        internal void RunInvokes()
        {
            foreach (var inv in invokes.ToArray())
            {
                if (inv.time > Time.time || !invokes.Remove(inv))
                    continue;
                var method = FindMethod(GetType(), inv.name, 0);
                if (method == null)
                    Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + inv.name + " couldn't be called.");
                CallMethod(method, null);
            }
        }
    }
}
