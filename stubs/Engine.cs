// Stand-in for the Unity engine's player loop: messages, object lifecycle, Instantiate, coroutines, invokes,
// the frame with its fixed steps, and scene loading. The host (example/, tests/) drives it through EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<Component> _pendingStart = new List<Component>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> _invokes = new List<InvokeEntry>();
        private static readonly List<(Object obj, double at)> _destroyQueue = new List<(Object, double)>();
        private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        internal static bool Loading, Unloading;
        internal static Scene ActiveScene;
        internal static string PendingScene;
        internal static AsyncOperation PendingOperation;

        private sealed class InvokeEntry
        {
            public MonoBehaviour Owner; public string Method; public double At; public float Repeat; public int Frame;
        }

        internal static void Register(GameObject go) => _objects.Add(go);

        internal static List<GameObject> SceneObjects() => _objects.Where(g => !g._destroyed && !g.IsPrefab).ToList();

        internal static IEnumerable<T> Live<T>() where T : Component
        {
            foreach (var go in SceneObjects())
                if (go.activeInHierarchy)
                    foreach (var c in go._components)
                        if (!c._destroyed && c is T t) yield return t;
        }

        // ---- messages ----

        private static MethodInfo Find(Type type, string name, int args)
        {
            var key = (type, name + args);
            if (_methods.TryGetValue(key, out var found)) return found;
            for (var t = type; t != null && t != typeof(Component); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
                if (found != null) break;
            }
            return _methods[key] = found;
        }

        // Calls the message by name on the component, public or private; an exception is logged and the frame goes on.
        internal static void Call(Component c, string name, object arg = null)
        {
            var method = Find(c.GetType(), name, 1);
            object[] args = { arg };
            if (method == null) { method = Find(c.GetType(), name, 0); args = null; }
            if (method == null) return;
            try { method.Invoke(c, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (ArgumentException e) { Debug.LogException(e); }
        }

        // ---- lifecycle ----

        internal static void Activate(Component c)
        {
            var go = c.gameObject;
            if (Loading || Unloading || c._destroyed || go.IsPrefab || !go.activeInHierarchy) return;
            if (!c._awoken)
            {
                c._awoken = true;
                Call(c, "Awake");
                if (c._destroyed || !go.activeInHierarchy) return;
            }
            if (c is Behaviour b && b.enabled && !c._onEnabled)
            {
                c._onEnabled = true;
                Call(c, "OnEnable");
                if (!c._started && c is MonoBehaviour && !_pendingStart.Contains(c)) _pendingStart.Add(c);
            }
        }

        internal static void Disable(Component c)
        {
            if (!c._onEnabled) return;
            c._onEnabled = false;
            if (c is Collider2D collider) Physics2D.Forget(collider);
            Call(c, "OnDisable");
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            foreach (var c in go.Components())
            {
                if (active) Activate(c);
                else { Disable(c); if (c is MonoBehaviour m) StopCoroutines(m); }
            }
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf) ActiveChanged(child.gameObject, active);
        }

        internal static void ActivateHierarchy(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.Components()) Activate(c);
            foreach (Transform child in go.transform) ActivateHierarchy(child.gameObject);
        }

        // ---- destroy ----

        internal static void Destroy(Object obj, float t)
        {
            if (obj is null || obj._destroyed) return;
            _destroyQueue.Add((obj, t > 0 ? Time.timeAsDouble + t : double.MinValue));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj._destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) ActiveChanged(go, false);
                DestroyTree(go);
                if (go.transform.parent != null) go.transform.SetParent(null, true);
            }
            else if (obj is Component c)
            {
                // A Transform is disabled and removed like any other component here, while Unity
                // refuses to destroy a Transform and logs an error instead.
                Disable(c);
                if (c._awoken) Call(c, "OnDestroy");
                Forget(c);
                c._destroyed = true;
                c.gameObject._components.Remove(c);
            }
            else obj._destroyed = true;
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (var c in go.Components()) if (c._awoken) Call(c, "OnDestroy");
            foreach (Transform child in go.transform) DestroyTree(child.gameObject);
            foreach (var c in go._components) { Forget(c); c._destroyed = true; }
            go._destroyed = true;
            _objects.Remove(go);
        }

        private static void Forget(Component c)
        {
            _pendingStart.Remove(c);
            if (c is MonoBehaviour m) { StopCoroutines(m); CancelInvoke(m, null); }
        }

        // ---- instantiate ----

        internal static T Instantiate<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
        {
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                CopyFields(so, copy, new Dictionary<Object, Object>(), true);
                copy.name = so.name + "(Clone)";
                return (T)(Object)copy;
            }
            GameObject source = original is Component comp ? comp.gameObject : (GameObject)(Object)original;
            var map = new Dictionary<Object, Object>();
            var clone = CloneTree(source, map);
            clone.name = source.name + "(Clone)";
            if (parent != null) clone.transform.SetParent(parent, false);
            clone.transform.position = position ?? source.transform.position;
            clone.transform.rotation = rotation ?? source.transform.rotation;
            foreach (var pair in map)
                if (pair.Key is Component src && !(src is Transform))
                    CopyFields(src, (Component)pair.Value, map, src.GetType().Assembly == typeof(Engine).Assembly);
            ActivateHierarchy(clone);
            return (T)map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { layer = source.layer, tag = source.tag };
            go.SetActiveQuiet(source.activeSelf);
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (var c in source.Components())
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform)
            {
                var childClone = CloneTree(child.gameObject, map);
                childClone.transform.SetParent(go.transform, false);
            }
            return go;
        }

        private static void SetActiveQuiet(this GameObject go, bool value)
        {
            if (go.activeSelf == value) return;
            var flag = Loading;
            Loading = true;
            go.SetActive(value);
            Loading = flag;
        }

        // Copies what Unity serializes: public and [SerializeField] fields of scripts (every field of the engine's
        // own components), with references into the cloned hierarchy pointed at their copies.
        private static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map, bool allFields)
        {
            for (var t = src.GetType(); t != typeof(Component) && t != typeof(Object) && t != typeof(ScriptableObject); t = t.BaseType)
            {
                if (t == typeof(Behaviour)) { ((Behaviour)dst).enabled = ((Behaviour)src).enabled; continue; }
                if (t == typeof(MonoBehaviour)) continue;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (!allFields && !f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                    f.SetValue(dst, Remap(f.GetValue(src), map));
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                case Array a:
                    var arr = (Array)a.Clone();
                    for (int i = 0; i < arr.Length; i++) arr.SetValue(Remap(arr.GetValue(i), map), i);
                    return arr;
                case IList list when value.GetType().IsGenericType:
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) copy.Add(Remap(item, map));
                    return copy;
                // A dictionary is copied entry by entry, without remapping its keys or values.
                // Unity does not serialize dictionaries, so a Unity clone gets one from its field
                // initializer instead.
                case IDictionary dict:
                    var d = (IDictionary)Activator.CreateInstance(value.GetType());
                    foreach (DictionaryEntry e in dict) d[e.Key] = e.Value;
                    return d;
                // A plain class or other reference value is handed over as the same object, so the
                // source and the clone share it. Unity serializes a [Serializable] class field by
                // value, so each clone gets its own copy.
                default: return value;
            }
        }

        // ---- coroutines and invokes ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { _owner = owner };
            co._stack.Push(routine);
            _coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutine(Coroutine co) { if (co != null) { co._done = true; _coroutines.Remove(co); } }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in _coroutines.Where(c => c._owner == (object)owner).ToList()) StopCoroutine(co);
        }

        private static bool Ready(Coroutine co)
        {
            switch (co._waitFor)
            {
                case WaitForSeconds _: return Time.timeAsDouble >= co._resumeAt - 1e-9;
                case Coroutine inner: return inner._done;
                case AsyncOperation op: return op.isDone;
                // Any other yielded value, null included, is ready at the next frame's coroutine
                // pass after Update. Unity holds WaitForFixedUpdate until after the next fixed
                // step and WaitForEndOfFrame until the frame ends.
                default: return true;
            }
        }

        private static void Advance(Coroutine co)
        {
            while (co._stack.Count > 0)
            {
                var top = co._stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); StopCoroutine(co); return; }
                if (co._done) return;
                if (!more) { co._stack.Pop(); continue; }
                var y = top.Current;
                if (y is IEnumerator nested) { co._stack.Push(nested); continue; }
                co._waitFor = y;
                if (y is WaitForSeconds w) co._resumeAt = Time.timeAsDouble + w._seconds;
                return;
            }
            co._done = true;
            _coroutines.Remove(co);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time, float repeat)
            => _invokes.Add(new InvokeEntry { Owner = owner, Method = method, At = Time.timeAsDouble + time, Repeat = repeat, Frame = Time.frameCount });

        internal static void CancelInvoke(MonoBehaviour owner, string method)
            => _invokes.RemoveAll(i => i.Owner == (object)owner && (method == null || i.Method == method));

        internal static bool IsInvoking(MonoBehaviour owner, string method)
            => _invokes.Any(i => i.Owner == (object)owner && i.Method == method);

        private static void RunCoroutinesAndInvokes()
        {
            foreach (var co in _coroutines.ToList())
                if (!co._done && co._owner.gameObject.activeInHierarchy && Ready(co)) { co._waitFor = null; Advance(co); }
            // An invoke runs from the frame after it was made, once its time has come.
            foreach (var inv in _invokes.ToList())
            {
                if (inv.Frame >= Time.frameCount || Time.timeAsDouble < inv.At - 1e-9 || !_invokes.Contains(inv)) continue;
                if (inv.Repeat > 0) inv.At += inv.Repeat; else _invokes.Remove(inv);
                Call(inv.Owner, inv.Method);
            }
        }

        // ---- the frame ----

        private static void Broadcast(string message)
        {
            foreach (var c in Live<MonoBehaviour>().ToList())
                if (!c._destroyed && c.enabled && c._started && c.gameObject.activeInHierarchy) Call(c, message);
        }

        private static void RunStarts()
        {
            foreach (var c in _pendingStart.ToList())
            {
                if (c._destroyed) { _pendingStart.Remove(c); continue; }
                if (!((Behaviour)c).isActiveAndEnabled) continue;
                _pendingStart.Remove(c);
                c._started = true;
                Call(c, "Start");
            }
        }

        internal static void Step()
        {
            double delta = Time.fixedUnscaledFrame * Time.timeScale;
            Time.BeginFrame(delta);
            RunStarts();
            while (Time.fixedTimeAsDouble + Time.fixedDeltaTime <= Time.frameTimeAsDouble + 1e-9)
            {
                Time.BeginFixedStep();
                Broadcast("FixedUpdate");
                Physics2D.Simulate(Time.fixedDeltaTime);
            }
            Time.EndFixedSteps();
            RunStarts();
            Broadcast("Update");
            RunCoroutinesAndInvokes();
            Broadcast("LateUpdate");
            AudioSource.Tick(Time.fixedUnscaledFrame);
            foreach (var entry in _destroyQueue.ToList())
                if (entry.at <= Time.timeAsDouble + 1e-9) { _destroyQueue.Remove(entry); DestroyNow(entry.obj); }
            if (PendingScene != null) LoadNow(PendingScene);
            Input.EndFrame();
            Time.frameCount++;
        }

        // ---- scenes ----

        internal static void LoadNow(string sceneName)
        {
            var op = PendingOperation;
            PendingScene = null;
            PendingOperation = null;
            Unloading = true;
            foreach (var go in SceneObjects().Where(g => g.transform.parent == null)) { ActiveChanged(go, false); DestroyTree(go); }
            Unloading = false;
            _objects.Clear();
            _destroyQueue.Clear();
            _coroutines.Clear();
            _invokes.Clear();
            _pendingStart.Clear();
            Physics2D.Clear();
            ActiveScene = new Scene(sceneName, SceneManager.IndexOf(sceneName));
            Loading = true;
            try { EngineHost.SceneBuilder?.Invoke(sceneName); }
            finally { Loading = false; }
            foreach (var go in SceneObjects().Where(g => g.transform.parent == null)) ActivateHierarchy(go);
            if (op != null) { op.progress = 1f; op.isDone = true; }
        }

        internal static void Reset()
        {
            if (SceneObjects().Count > 0) { PendingScene = null; LoadEmpty(); }
            _objects.Clear();
            Time.Reset();
            Input.Reset();
            AudioListener.volume = 1f;
            AudioListener.pause = false;
            Cursor.lockState = CursorLockMode.None;
        }

        private static void LoadEmpty()
        {
            var builder = EngineHost.SceneBuilder;
            EngineHost.SceneBuilder = null;
            try { LoadNow(""); } finally { EngineHost.SceneBuilder = builder; }
        }
    }

    /// <summary>What the host program (the example, the tests) uses to build scenes and run frames.</summary>
    public static class EngineHost
    {
        /// <summary>Builds the named scene's objects; called on every scene load.</summary>
        public static Action<string> SceneBuilder;

        public static void SetBuildSettings(params string[] sceneNames) => SceneManager.BuildSettings = sceneNames.ToList();

        /// <summary>Opens a scene at once: the old scene's objects are destroyed, the builder runs, Awake and OnEnable follow.</summary>
        public static void OpenScene(string sceneName) => Engine.LoadNow(sceneName);

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) Engine.Step();
        }

        /// <summary>A prefab: an object kept out of the scene, that gets no messages and that Instantiate copies.</summary>
        public static GameObject Prefab(string name) => new GameObject(name) { _isPrefab = true };

        public static List<GameObject> SceneObjects() => Engine.SceneObjects();

        /// <summary>Clears the scene, time, input and audio state, for a fresh start.</summary>
        public static void Reset() => Engine.Reset();
    }
}
