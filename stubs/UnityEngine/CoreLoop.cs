// Stand-in for the Unity player loop: lifecycle messages, the frame step, coroutines, Invoke,
// deferred Destroy, Instantiate (cloning), SendMessage and scene loading through registered builders.
// `Engine` is this stand-in's own entry point for the host and the tests; it is not a Unity API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal IEnumerator Root;
        internal string MethodName;
        internal bool done;
        internal Func<bool> ready;
    }

    public static class Engine
    {
        public const string DontDestroyScene = "DontDestroyOnLoad";
        private static readonly List<GameObject> live = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private class Invocation { public MonoBehaviour owner; public string method; public float due; public float repeat; }
        private static readonly List<Invocation> invokes = new List<Invocation>();
        private static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        private static readonly Queue<KeyValuePair<string, LoadSceneMode>> pendingScenes = new Queue<KeyValuePair<string, LoadSceneMode>>();
        private static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        private static float fixedAccumulator;
        internal static string activeScene = "";
        private static string buildingScene;

        /// <summary>Exceptions thrown by the game's callbacks; logged and kept, as the player goes on after them.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        internal static IEnumerable<GameObject> LiveObjects() { return live.Where(g => !g.destroyed).ToList(); }
        internal static void Register(GameObject go) { go.sceneName = buildingScene ?? activeScene; live.Add(go); }

        #region Lifecycle
        internal static void Run(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Errors.Add(e);
                Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
            }
        }

        internal static object CallMessage(Object target, string name, object arg, bool hasArg)
        {
            MethodInfo m = FindMethod(target.GetType(), name, hasArg);
            if (m == null) return null;
            object result = null;
            Run(() => result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }));
            return result;
        }

        private static MethodInfo FindMethod(Type type, string name, bool hasArg)
        {
            var key = (type, name + (hasArg ? "/1" : "/0"));
            if (methodCache.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                MethodInfo[] candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && !m.IsGenericMethodDefinition).ToArray();
                found = candidates.FirstOrDefault(m => m.GetParameters().Length == (hasArg ? 1 : 0))
                    ?? (hasArg ? null : candidates.FirstOrDefault(m => m.GetParameters().Length == 1 && m.GetParameters()[0].IsOptional));
                if (found == null && hasArg) found = candidates.FirstOrDefault(m => m.GetParameters().Length == 0);
            }
            methodCache[key] = found;
            return found;
        }

        private static void Message(Component c, string name)
        {
            if (FindMethod(c.GetType(), name, false) == null) return;
            object result = CallMessage(c, name, null, false);
            // Any message whose method returns an IEnumerator is run as a coroutine here, Awake
            // and Update included. Unity does this only for some messages, such as Start, and
            // reports an error for an Awake or Update written as a coroutine.
            if (result is IEnumerator routine && c is MonoBehaviour mb) StartCoroutine(mb, routine);
        }

        internal static void SendMessage(GameObject go, string name, object arg, bool hasArg)
        {
            foreach (Component c in go.components.OfType<MonoBehaviour>().ToList()) CallMessage(c, name, arg, hasArg);
        }

        private static void Wake(Component c)
        {
            if (c.destroyed || c.gameObject == null || !c.gameObject.activeInHierarchy) return;
            if (!c.awoken) { c.awoken = true; Message(c, "Awake"); }
            if (c is Behaviour b && b.enabled && !c.destroyed)
            {
                Message(c, "OnEnable");
                c.startQueued = !c.started;
            }
        }

        internal static void ComponentAdded(Component c) { Wake(c); }

        private static IEnumerable<GameObject> Hierarchy(GameObject go)
        {
            yield return go;
            foreach (Transform t in go.transform.children.ToList())
                foreach (GameObject g in Hierarchy(t.gameObject)) yield return g;
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            foreach (GameObject g in Hierarchy(go).ToList())
            {
                if (nowActive != g.activeInHierarchy && g != go) continue;
                foreach (Component c in g.components.ToList())
                {
                    if (nowActive) Wake(c);
                    else
                    {
                        if (c is Behaviour b && b.enabled && c.awoken) Message(c, "OnDisable");
                        if (c is MonoBehaviour mb) StopCoroutines(mb, r => true);
                    }
                }
            }
        }

        internal static void EnabledChanged(Behaviour b, bool enabled)
        {
            if (enabled) Wake(b);
            else if (b.awoken) Message(b, "OnDisable");
        }
        #endregion

        #region Instantiate
        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation, bool worldPositionStays)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = original.ShallowCopy();
                copy.destroyed = false;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyHierarchy(source, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform) || pair.Key is Transform && pair.Key.GetType() != typeof(Transform))
                    CopyFields((Component)pair.Key, (Component)pair.Value, map);
            root.name = source.name + "(Clone)";
            if (parent != null) root.transform.SetParent(parent, worldPositionStays);
            if (position.HasValue) { root.transform.position = position.Value; root.transform.rotation = rotation.Value; }
            if (root.activeInHierarchy)
                foreach (GameObject g in Hierarchy(root).Where(g => g.activeInHierarchy).ToList())
                    foreach (Component c in g.components.ToList()) Wake(c);
            return original is GameObject ? root : (Object)map[original];
        }

        private static GameObject CopyHierarchy(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name, false) { layer = source.layer, tag = source.tag, activeSelfFlag = source.activeSelfFlag };
            if (source.transform.GetType() != typeof(Transform)) copy.AddComponent(source.transform.GetType());
            Transform st = source.transform, ct = copy.transform;
            ct.localPosition = st.localPosition; ct.localRotation = st.localRotation; ct.localScale = st.localScale;
            map[source] = copy; map[st] = ct;
            foreach (Component c in source.components.Skip(1))
            {
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = copy;
                copy.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in st.children)
            {
                GameObject cc = CopyHierarchy(child.gameObject, map);
                cc.transform.SetParent(ct, false);
            }
            return copy;
        }

        private static bool IsEngineType(Type t) { return t.Namespace != null && (t.Namespace.StartsWith("UnityEngine") || t.Namespace.StartsWith("TMPro")); }

        /// <summary>The fields that a prefab or Instantiate carries over: Unity's serialized fields, all fields of the engine's own types.</summary>
        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                bool engine = IsEngineType(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Backing fields of the game's auto-properties are skipped even when marked
                    // [field: SerializeField]. Unity serializes those fields.
                    if (f.IsInitOnly || f.IsNotSerialized || f.Name.Contains("k__BackingField") && !engine) continue;
                    if (t == typeof(Component) || t == typeof(Transform) && f.FieldType == typeof(List<Transform>)) continue;
                    if (engine || f.IsPublic || f.IsDefined(typeof(SerializeField), false)) yield return f;
                }
            }
        }

        private static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
            {
                if (f.DeclaringType == typeof(Transform) && f.FieldType == typeof(Transform)) continue;
                object value = f.GetValue(from);
                if (IsEngineType(f.DeclaringType) && value != null && !(value is Object) && !f.FieldType.IsValueType && !IsCopyable(f.FieldType)) continue;
                f.SetValue(to, CopyValue(value, map));
            }
        }

        private static bool IsCopyable(Type t) { return t == typeof(string) || t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) || t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t); }

        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
            if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            Type t = value.GetType();
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) copy.Add(CopyValue(item, map));
                return copy;
            }
            // An object whose class lacks [Serializable], and any delegate, is kept as the same
            // reference, so the original and the clone share it. Unity does not serialize such a
            // field, so its clone would keep the value its own initializer gives.
            if (t.IsValueType && IsEngineType(t) || !t.IsDefined(typeof(SerializableAttribute), false) || value is Delegate) return value;
            object clone = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
                foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(clone, CopyValue(f.GetValue(value), map));
            return clone;
        }
        #endregion

        #region Destroy
        internal static void Destroy(Object obj, float delay)
        {
            if (obj == null) return;
            pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            // Throws out of the caller here, which for a delayed Destroy is Step itself. Unity
            // only logs this message as an error and goes on.
            if (obj is Transform t) throw new InvalidOperationException("Can't destroy Transform component of '" + t.name + "'.");
            if (obj is GameObject go)
            {
                List<GameObject> all = Hierarchy(go).ToList();
                foreach (GameObject g in all)
                    foreach (Component c in g.components.Where(c => c.awoken && c is Behaviour b && b.enabled && g.activeInHierarchy).ToList()) Message(c, "OnDisable");
                foreach (GameObject g in all)
                    foreach (Component c in g.components.ToList()) DestroyComponent(c, false);
                go.transform.parent?.children.Remove(go.transform);
                foreach (GameObject g in all) { g.destroyed = true; live.Remove(g); }
            }
            else if (obj is Component c)
            {
                if (c.awoken && c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy) Message(c, "OnDisable");
                DestroyComponent(c, true);
            }
            else obj.destroyed = true;
        }

        private static void DestroyComponent(Component c, bool remove)
        {
            if (c.destroyed) return;
            if (c.awoken) Message(c, "OnDestroy");
            if (c is MonoBehaviour mb) { StopCoroutines(mb, r => true); CancelInvoke(mb, null); }
            c.destroyed = true;
            if (remove) c.gameObject.components.Remove(c);
        }
        #endregion

        #region Coroutines and Invoke
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName = null)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            Coroutine co = new Coroutine { owner = owner, Root = routine, MethodName = methodName };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        private static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more = false;
                Run(() => more = top.MoveNext());
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; coroutines.Remove(co); }
                    continue;
                }
                object wait = top.Current;
                if (wait is IEnumerator nested) { co.stack.Push(nested); continue; }
                int frame = Time.frameCount;
                float due = Time.time + (wait is WaitForSeconds w ? w.seconds : 0f);
                // WaitForEndOfFrame, WaitForFixedUpdate, null and any other unrecognised value all
                // fall to the last branch and resume in a later frame's coroutine pass after
                // Update. Unity resumes WaitForEndOfFrame at the end of the same frame, and
                // WaitForFixedUpdate right after the next FixedUpdate.
                if (wait is WaitForSeconds) co.ready = () => Time.time >= due;
                else if (wait is Coroutine other) co.ready = () => other.done;
                else if (wait is CustomYieldInstruction custom) co.ready = () => !custom.keepWaiting;
                else if (wait is AsyncOperation op) co.ready = () => op.isDone;
                else co.ready = () => Time.frameCount > frame;
                return;
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in coroutines.Where(c => c.owner == (object)owner && which(c)).ToList()) { co.done = true; coroutines.Remove(co); }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay, float repeat)
        {
            invokes.Add(new Invocation { owner = owner, method = method, due = Time.time + delay, repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
        }
        internal static bool IsInvoking(MonoBehaviour owner, string method) { return invokes.Any(i => i.owner == (object)owner && i.method == method); }
        #endregion

        #region Scenes
        /// <summary>The host registers how each scene's objects are built.</summary>
        public static void RegisterScene(string name, Action build) { sceneBuilders[name] = build; }

        internal static void QueueScene(string name, LoadSceneMode mode) { pendingScenes.Enqueue(new KeyValuePair<string, LoadSceneMode>(name, mode)); }

        /// <summary>Builds a scene at once (the host's first scene); later loads go through SceneManager.LoadScene.</summary>
        public static void LoadSceneNow(string name, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject g in live.Where(g => g.transform.parent == null && g.sceneName != DontDestroyScene).ToList()) DestroyNow(g);
                activeScene = name;
            }
            buildingScene = name;
            // With Single mode, a name that has no builder has already torn down the current scene
            // by this point, and only then logs. Unity keeps the current scene when it cannot load
            // the named one.
            try { if (sceneBuilders.TryGetValue(name, out Action build)) build(); else Debug.LogError("Scene '" + name + "' has no builder."); }
            finally { buildingScene = null; }
        }
        #endregion

        #region Frame
        /// <summary>One frame of the player loop: scene loads, Start, FixedUpdate, Update, coroutines, Invoke, LateUpdate, destroys.</summary>
        public static void Step(float deltaTime)
        {
            while (pendingScenes.Count > 0)
            {
                var load = pendingScenes.Dequeue();
                LoadSceneNow(load.Key, load.Value);
                SceneManager.RaiseSceneLoaded(new Scene(load.Key), load.Value);
            }
            Time.Advance(deltaTime);
            List<Behaviour> behaviours = Behaviours();
            foreach (Behaviour b in behaviours.Where(b => b.startQueued).ToList())
                if (b.isActiveAndEnabled && !b.destroyed && !b.started) { b.started = true; b.startQueued = false; Message(b, "Start"); }

            fixedAccumulator += Math.Min(Time.deltaTime, Time.maximumDeltaTime);
            float frameDelta = Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Each(behaviours, "FixedUpdate");
            }
            Time.deltaTime = frameDelta;
            Each(behaviours, "Update");
            foreach (Coroutine co in coroutines.ToList())
                if (!co.done && co.ready != null && (co.owner == null || co.owner.gameObject.activeInHierarchy) && co.ready()) Advance(co);
            foreach (Invocation i in invokes.ToList())
            {
                if (!invokes.Contains(i) || Time.time < i.due) continue;
                if (i.owner == null) { invokes.Remove(i); continue; }
                if (i.repeat >= 0f) i.due += Math.Max(i.repeat, 0.0001f); else invokes.Remove(i);
                CallMessage(i.owner, i.method, null, false);
            }
            Each(Behaviours(), "LateUpdate");
            foreach (var d in pendingDestroy.Where(d => d.Value <= Time.time).ToList())
            {
                pendingDestroy.Remove(d);
                DestroyNow(d.Key);
            }
        }

        private static List<Behaviour> Behaviours()
        {
            return live.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components).OfType<Behaviour>().ToList();
        }

        private static void Each(List<Behaviour> behaviours, string message)
        {
            foreach (Behaviour b in behaviours)
                if (b.started && !b.destroyed && b.isActiveAndEnabled && FindMethod(b.GetType(), message, false) != null) Message(b, message);
        }

        /// <summary>For objects that the host builds as a scene would: fills each unset engine-object field of the game's
        /// components with a blank placeholder, as prefabs get. Build the object inactive, fill it, then activate it.</summary>
        public static void FillUnsetFields(GameObject go)
        {
            foreach (Component c in go.GetComponentsInChildren<Component>(true)) Prefabs.Fill(c, c.gameObject, 0);
        }

        /// <summary>Destroys every object and forgets all pending work, for a fresh start in the same process.</summary>
        public static void Reset()
        {
            foreach (GameObject g in live.Where(g => g.transform.parent == null).ToList()) DestroyNow(g);
            live.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroy.Clear(); pendingScenes.Clear(); Errors.Clear();
            fixedAccumulator = 0f; activeScene = "";
            SceneManager.ClearSubscribers();
            Time.ResetClock();
            Input.Reset();
            Screen.Reset();
            Resources.ClearCache();
        }
        #endregion
    }
}
