// The stand-in's own host hook, not Unity's API: it keeps the live objects, runs frames in Unity's order
// (Start, Update, coroutines, Invoke, LateUpdate, triggers, end-of-frame coroutines, Destroy, scene
// load), feeds input, registers and loads scenes, keeps templates (prefabs) out of the scene and quits.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class StandInHost
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static bool building;
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly List<Object> pendingDestroy = new List<Object>();
        private static string pendingScene;
        private static string prefsFile;

        // PlayerPrefs are loaded from the file when it is named and written to it by Save (null: memory only).
        public static string PrefsFile
        {
            get { return prefsFile; }
            set
            {
                prefsFile = value;
                if (value != null)
                    PlayerPrefs.Load(value);
            }
        }

        public static IEnumerable<GameObject> SceneObjects
        {
            get
            {
                var list = new List<GameObject>();
                foreach (var go in objects.ToArray())
                {
                    if (go.transform.m_Parent == null && IsLive(go))
                        Cloner.Collect(go.transform, list);
                }
                return list;
            }
        }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        // Destroys the scene's objects (not templates nor DontDestroyOnLoad ones), runs the builder, then
        // Awake/OnEnable for the active objects it made, in creation order.
        public static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out var build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered.");
                return;
            }
            foreach (var go in objects.ToArray())
            {
                if (go.transform.m_Parent == null && !go.dontDestroy && !go.template)
                    DestroyNow(go);
            }
            building = true;
            try
            {
                build();
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
            finally
            {
                building = false;
            }
            var made = objects.FindAll(g => g.deferred);
            foreach (var go in made)
                go.deferred = false;
            foreach (var go in made)
            {
                if (IsLive(go) && go.activeInHierarchy)
                    ActivateComponents(go);
            }
        }

        /// <summary>
        /// A step here calls no FixedUpdate and checks trigger contacts after LateUpdate, while
        /// Unity handles FixedUpdate and trigger messages before Update.
        /// </summary>
        public static void Step(float dt = 1f / 60f)
        {
            Time.Advance(dt);
            Input.BeginFrame();
            // Start goes in the order the components were made, as the scene file lists them.
            var starting = Behaviours(true);
            starting.Sort((a, b) => a.instanceId.CompareTo(b.instanceId));
            foreach (var mb in starting)
            {
                if (!mb.started && mb.awoken && Runs(mb))
                {
                    mb.started = true;
                    mb.Call("Start");
                }
            }
            foreach (var mb in Behaviours(true))
            {
                if (mb.started && Runs(mb))
                    mb.Call("Update");
            }
            RunCoroutines(false);
            foreach (var mb in Behaviours(false))
            {
                if (!mb.destroyed)
                    mb.RunInvokes();
            }
            foreach (var mb in Behaviours(true))
            {
                if (mb.started && Runs(mb))
                    mb.Call("LateUpdate");
            }
            Physics.StepTriggers();
            RunCoroutines(true);
            var due = pendingDestroy.ToArray();
            pendingDestroy.Clear();
            foreach (var obj in due)
                DestroyNow(obj);
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadScene(scene);
            }
        }

        public static void SetPointer(bool down, Vector2 position)
        {
            Input.SetPointer(down, position);
        }

        public static void PressKey(KeyCode key)
        {
            Input.PressKey(key);
        }

        public static void SetScreen(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        public static void SetPlatform(RuntimePlatform platform)
        {
            Application.platform = platform;
        }

        // As the EventSystem: pointer down, up and click go to the nearest object up from the target
        // that has active handlers for them, to every such component there.
        public static void Click(GameObject target)
        {
            // No raycast picks the target here, so a Click reaches it even where Unity's
            // EventSystem would hit an object in front of it or would find no raycaster at all.
            if (!target || !IsLive(target) || !target.activeInHierarchy)
            {
                Debug.LogWarning("Click: " + (target ? target.name + " is not active" : "no target"));
                return;
            }
            var data = new PointerEventData();
            Raise<IPointerDownHandler>(target, h => h.OnPointerDown(data));
            Raise<IPointerUpHandler>(target, h => h.OnPointerUp(data));
            Raise<IPointerClickHandler>(target, h => h.OnPointerClick(data));
        }

        private static void Raise<T>(GameObject target, Action<T> call) where T : class
        {
            for (Transform t = target.transform; t != null; t = t.m_Parent)
            {
                var handlers = new List<T>();
                foreach (var c in t.gameObject.components)
                {
                    if (c is T h && (!(c is Behaviour b) || b.isActiveAndEnabled))
                        handlers.Add(h);
                }
                if (handlers.Count == 0)
                    continue;
                foreach (var h in handlers)
                {
                    try
                    {
                        call(h);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogException(ex);
                    }
                }
                return;
            }
        }

        // A template (prefab) and its children get no lifecycle, are not found and survive scene loads.
        public static GameObject MakeTemplate(GameObject go)
        {
            go.template = true;
            return go;
        }

        public static void Quit()
        {
            foreach (var mb in Behaviours(true))
            {
                if (!mb.destroyed)
                    mb.Call("OnApplicationQuit");
            }
            PlayerPrefs.Save();
        }

        // Forgets everything (for tests): objects, scenes, time, input, prefs in memory and the prefs file.
        public static void Reset()
        {
            foreach (var go in objects)
            {
                go.destroyed = true;
                foreach (var c in go.components)
                    c.destroyed = true;
            }
            objects.Clear();
            scenes.Clear();
            pendingDestroy.Clear();
            pendingScene = null;
            prefsFile = null;
            building = false;
            PlayerPrefs.DeleteAll();
            Time.Reset();
            Input.Reset();
            Physics.Reset();
            SetScreen(1080, 1920);
            SetPlatform(RuntimePlatform.Android);
        }

        internal static void RequestScene(string name)
        {
            pendingScene = name;
        }

        internal static void Register(GameObject go, bool deferred)
        {
            go.deferred = deferred;
            objects.Add(go);
        }

        internal static bool IsLive(GameObject go)
        {
            if (go.destroyed || go.deferred)
                return false;
            for (Transform t = go.transform; t != null; t = t.m_Parent)
            {
                if (t.gameObject.template)
                    return false;
            }
            return true;
        }

        // Clones made by Instantiate wake at once, unless a scene builder runs.
        internal static void Spawned(List<GameObject> clones)
        {
            foreach (var go in clones)
                go.deferred = building;
            if (IsLive(clones[0]) && clones[0].activeInHierarchy)
                Activate(clones[0].transform);
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            if (was == go.activeInHierarchy || !IsLive(go))
                return;
            if (was)
                Deactivate(go.transform, true);
            else
                Activate(go.transform);
        }

        private static void Activate(Transform t)
        {
            if (!t.gameObject.activeInHierarchy)
                return;
            ActivateComponents(t.gameObject);
            foreach (var child in t.m_Children.ToArray())
                Activate(child);
        }

        private static void ActivateComponents(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed)
                    mb.Activate();
            }
        }

        private static void Deactivate(Transform t, bool root)
        {
            if (!root && !t.gameObject.activeSelf)
                return;
            foreach (var c in t.gameObject.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                    mb.Deactivate(true);
            }
            foreach (var child in t.m_Children.ToArray())
                Deactivate(child, false);
        }

        internal static void ScheduleDestroy(Object obj)
        {
            pendingDestroy.Add(obj);
        }

        // OnDisable (if active) then OnDestroy (if it woke) for the object and its children, or one component.
        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed)
                return;
            if (obj is GameObject go)
            {
                bool live = IsLive(go);
                if (live && go.activeInHierarchy)
                    Deactivate(go.transform, true);
                var all = new List<GameObject>();
                Cloner.Collect(go.transform, all);
                foreach (var g in all)
                {
                    foreach (var c in g.components.ToArray())
                    {
                        if (live && c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
                            mb.Call("OnDestroy");
                    }
                }
                foreach (var g in all)
                {
                    g.destroyed = true;
                    foreach (var c in g.components)
                        Forget(c);
                }
                objects.RemoveAll(g => g.destroyed);
                go.transform.m_Parent?.m_Children.Remove(go.transform);
                go.transform.m_Parent = null;
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (obj is Component component)
            {
                if (component is MonoBehaviour mb && IsLive(component.gameObject))
                {
                    mb.Deactivate(true);
                    if (mb.awoken)
                        mb.Call("OnDestroy");
                }
                Forget(component);
                component.gameObject.components.Remove(component);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                mb.invokes.Clear();
            }
        }

        private static List<MonoBehaviour> Behaviours(bool activeOnly)
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in objects)
            {
                if (!IsLive(go) || (activeOnly && !go.activeInHierarchy))
                    continue;
                foreach (var c in go.components)
                {
                    if (c is MonoBehaviour mb)
                        list.Add(mb);
                }
            }
            return list;
        }

        private static bool Runs(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy && IsLive(mb.gameObject);
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (var mb in Behaviours(true))
            {
                foreach (var co in mb.coroutines.ToArray())
                {
                    if (co.Ready(endOfFrame) && !mb.destroyed && mb.gameObject.activeInHierarchy)
                        co.Advance();
                }
            }
        }
    }
}
