// Stand-in for Unity's engine: the host's side (scene and asset registry, frame loop, coroutines,
// Instantiate), which the Unity player does for a real build. The example and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        internal static bool building;
        static string pendingLevel;
        public static bool QuitRequested;
        public static readonly List<string> Errors = new List<string>();

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>Does the editor's part: objects made inside are wired first and awoken later (or never, as prefabs).</summary>
        public static void Edit(Action build)
        {
            bool was = building;
            building = true;
            try { build(); }
            finally { building = was; }
        }

        /// <summary>Registers a Resources path or bundle asset name; a GameObject leaves the scene as a prefab.</summary>
        public static void RegisterAsset(string key, Object asset)
        {
            assets[key] = asset;
            if (asset is GameObject go) MarkAsset(go);
        }
        static void MarkAsset(GameObject go)
        {
            go.isAsset = true;
            roots.Remove(go);
            foreach (Transform child in go.transform.children) MarkAsset(child.gameObject);
        }

        /// <summary>Builds the named scene at once (Application.LoadLevel does it at the end of a frame).</summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject go in roots.ToArray()) DestroyNow(go);
            roots.Clear();
            coroutines.Clear();
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.Log("scene " + name + " is not registered");
                return;
            }
            Application.loadedLevelName = name;
            Edit(build);
            foreach (GameObject go in roots.ToArray()) if (go.active) AwakeTree(go);
        }

        internal static void LoadLevelAtEndOfFrame(string name) { pendingLevel = name; }

        /// <summary>Drops every scene object, asset, scene and coroutine, and the time, input and prefs state.</summary>
        public static void Reset()
        {
            roots.Clear(); destroyQueue.Clear(); coroutines.Clear(); scenes.Clear(); assets.Clear(); Errors.Clear(); Debug.Logs.Clear();
            pendingLevel = null; QuitRequested = false; building = false;
            Time.time = 0; Time.deltaTime = 0;
            Application.loadedLevelName = string.Empty;
            Input.Clear();
            Screen.Load();
            PlayerPrefs.Load();
        }

        public static IEnumerable<GameObject> SceneObjects()
        {
            List<GameObject> all = new List<GameObject>();
            foreach (GameObject go in roots.ToArray()) Walk(go, all);
            return all;
        }
        static void Walk(GameObject go, List<GameObject> all)
        {
            if (go.destroyed) return;
            all.Add(go);
            foreach (Transform child in go.transform.children.ToArray()) Walk(child.gameObject, all);
        }

        /// <summary>Finds a scene object by names joined by '/' from a root object, active or not.</summary>
        public static GameObject Find(string path)
        {
            string[] names = path.Split('/');
            for (int i = roots.Count - 1; i >= 0; i--)
            {
                GameObject go = roots[i];
                if (go.destroyed || go.name != names[0]) continue;
                for (int n = 1; n < names.Length && go != null; n++)
                {
                    Transform child = go.transform.FindChild(names[n]);
                    go = child == null ? null : child.gameObject;
                }
                if (go != null) return go;
            }
            return null;
        }

        // ---- input, set by the host before a frame ----
        public static void PressKey(string key) { Input.Press(key); }
        public static void PointerDown(float x, float y) { Input.Pointer(x, y, true); }
        public static void PointerUp(float x, float y) { Input.Pointer(x, y, false); }

        /// <summary>Runs the pointer events of the object's EventTriggers, as a finger on it does: only on a shown object.</summary>
        public static void Touch(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            EventSystems.PointerEventData data = new EventSystems.PointerEventData();
            foreach (EventSystems.EventTrigger t in go.GetComponentsInChildren<EventSystems.EventTrigger>(false))
            {
                if (t.gameObject != go) continue;
                Guard(() => { t.OnPointerEnter(data); t.OnPointerDown(data); t.OnPointerUp(data); t.OnPointerClick(data); t.OnPointerExit(data); });
            }
        }

        /// <summary>One frame: Start, Update, coroutines, end of frame (destroys, level load).</summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            // Time.timeScale is never applied, so time and deltaTime advance by the full step
            // whatever the scale; in Unity both are scaled, and a scale of 0 would hold
            // WaitForSeconds.
            Time.time += deltaTime;
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject go in SceneObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        if (c is MonoBehaviour m && m.awoken && !m.destroyed) behaviours.Add(m);
            foreach (MonoBehaviour m in behaviours)
                if (!m.started && m.enabled && m.gameObject.activeInHierarchy && !m.destroyed)
                {
                    m.started = true;
                    MethodInfo start = Method(m, "Start");
                    if (start == null) continue;
                    object result = null;
                    Guard(() => result = start.Invoke(m, null));
                    if (result is IEnumerator routine) StartCoroutine(m, routine);
                }
            // Besides Start, this loop calls only Update, so no script gets the FixedUpdate or
            // LateUpdate calls that Unity also makes each frame.
            foreach (MonoBehaviour m in behaviours)
                if (m.started && m.enabled && m.gameObject.activeInHierarchy && !m.destroyed)
                {
                    MethodInfo update = Method(m, "Update");
                    if (update != null) Guard(() => update.Invoke(m, null));
                }
            ResumeCoroutines(false);
            ResumeCoroutines(true);
            Input.EndFrame();
            foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
            destroyQueue.Clear();
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                LoadScene(level);
            }
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        static MethodInfo Method(object o, string name)
        {
            (Type, string) key = (o.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo method))
                methods[key] = method = key.Item1.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return method;
        }

        internal static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Errors.Add(inner.ToString());
                Console.WriteLine("Exception: " + inner);
            }
        }

        // ---- lifecycle ----
        internal static void AwakeTree(GameObject go)
        {
            if (building || go.isAsset || go.destroyed || !go.activeInHierarchy) return;
            if (!go.awake)
            {
                go.awake = true;
                foreach (Component c in go.components.ToArray()) AwakeComponent(c);
            }
            foreach (Transform child in go.transform.children.ToArray()) AwakeTree(child.gameObject);
        }

        internal static void AwakeComponent(Component c)
        {
            if (!(c is MonoBehaviour m) || m.awoken) return;
            m.awoken = true;
            MethodInfo awake = Method(m, "Awake");
            if (awake != null) Guard(() => awake.Invoke(m, null));
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                // Destroyed scripts are only flagged, with no OnDisable or OnDestroy call, where
                // Unity sends both before removing them.
                foreach (Component c in go.components) c.destroyed = true;
                if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
                roots.Remove(go);
            }
            else if (o is Component c)
            {
                // A Transform is silently left in place, where Unity also refuses to destroy it
                // but logs an error.
                if (c is Transform) return;
                c.gameObject.components.Remove(c);
            }
            o.destroyed = true;
            coroutines.RemoveAll(r => r.owner.destroyed);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { routine = routine, owner = owner };
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                co.done = true;
                return co;
            }
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (co.routine == routine) { co.done = true; coroutines.Remove(co); }
        }

        internal static void StopInactiveCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.owner.gameObject.activeInHierarchy) { co.done = true; coroutines.Remove(co); }
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || co.owner.destroyed || !coroutines.Contains(co)) continue;
                object w = co.waitFor;
                bool ready;
                if (w is WaitForEndOfFrame) ready = endOfFrame;
                else if (endOfFrame) ready = false;
                else if (w is WaitForSeconds) ready = Time.time >= co.resumeAt;
                else if (w is WWW www) ready = www.isDone;
                else if (w is Coroutine inner) ready = inner.done;
                else ready = true;
                if (ready) Step(co);
            }
        }

        static void Step(Coroutine co)
        {
            bool more = false;
            Guard(() => more = co.routine.MoveNext());
            if (!more || co.done)
            {
                co.done = true;
                coroutines.Remove(co);
                return;
            }
            co.waitFor = co.routine.Current;
            if (co.waitFor is WaitForSeconds wait) co.resumeAt = Time.time + wait.seconds;
        }

        // ---- Instantiate: a deep copy whose inner references point at the copies ----
        internal static Object Instantiate(Object original)
        {
            // Only a GameObject can be copied; a component or any other asset fails this cast,
            // where Unity's Instantiate accepts them and copies the owning object or the asset.
            GameObject go = (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(go, null, map);
            copy.name = go.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
            AwakeTree(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            bool wasBuilding = building;
            building = true;
            GameObject copy = new GameObject(source.name) { tag = source.tag, active = source.active };
            building = wasBuilding;
            map[source] = copy;
            map[source.transform] = copy.transform;
            if (parent != null) { roots.Remove(copy); copy.transform.parentT = parent; parent.children.Add(copy.transform); }
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType());
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children) CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static readonly HashSet<Type> engineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

        static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                if (engineBases.Contains(t) && t != typeof(Object) && t != typeof(Behaviour)) continue;
                bool engine = t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.Name == "destroyed" || f.Name == "parentT") continue;
                    // Private fields of game scripts are never copied, even ones Unity would
                    // serialize under SerializeField, while public fields are copied whatever
                    // their type, including kinds such as dictionaries that Unity leaves at their
                    // default.
                    if (!engine && !f.IsPublic) continue;
                    f.SetValue(target, CopyValue(f.GetValue(source), map));
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : value is Material m ? new Material(m) : value;
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            return value;
        }
    }
}
