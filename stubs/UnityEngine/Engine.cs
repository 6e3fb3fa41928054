// Stand-in for the Unity player loop: the object registry, messages, coroutines, destroys, Instantiate, scenes and
// time. The host (example/) registers scenes, calls Frame for every frame and feeds Input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour owner, string method, float time)> s_invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float time)> s_destroys = new List<(Object, float)>();
        static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();
        static (string name, AsyncOperation op)? s_pendingScene;
        static int s_deferring;

        public static event Action FrameUpdate;
        public static bool QuitRequested { get; internal set; }
        public static IEnumerable<GameObject> Roots => s_objects.Where(g => g.transform.parent == null).ToList();

        public static void RegisterScene(string name, Action build) => s_scenes[name] = build;

        /// <summary>
        /// Runs every marked static method in one pass and ignores the load type, whereas Unity
        /// runs BeforeSceneLoad methods before the first scene loads and AfterSceneLoad ones after
        /// it.
        /// </summary>
        public static void RunInitializers(Assembly assembly)
        {
            foreach (Type t in assembly.GetTypes())
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>() != null)
                        Guard(() => m.Invoke(null, null));
        }

        public static void Build(Action build)
        {
            var before = new HashSet<GameObject>(s_objects);
            s_deferring++;
            try { Guard(build); }
            finally { s_deferring--; }
            foreach (GameObject go in s_objects.Where(g => !before.Contains(g)).ToList())
                Refresh(go);
        }

        public static GameObject Prefab(GameObject go)
        {
            foreach (GameObject g in go.transform.Tree())
            {
                g.m_prefab = true;
                s_objects.Remove(g);
            }
            return go;
        }

        /// <summary>
        /// Only mouse-down messages, Start, Update, invokes and coroutines run here; FixedUpdate,
        /// LateUpdate and OnGUI are never called, unlike in Unity's player loop.
        /// </summary>
        public static void Frame(float dt)
        {
            Time.deltaTime = Time.unscaledDeltaTime = dt;
            Time.time += dt;
            Time.unscaledTime += dt;
            Time.frameCount++;
            if (Input.GetMouseButtonDown(0))
            {
                Camera cam = Camera.main;
                if (cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit hit, float.MaxValue))
                    foreach (MonoBehaviour mb in hit.collider.GetComponents<MonoBehaviour>()) Send(mb, "OnMouseDown", null);
            }
            var live = Behaviours().ToList();
            foreach (MonoBehaviour mb in live.Where(b => !b.m_started))
                if (mb.isActiveAndEnabled && !mb.m_started) { mb.m_started = true; Send(mb, "Start", null); }
            foreach (MonoBehaviour mb in live)
                if (mb.m_started && mb.isActiveAndEnabled) Send(mb, "Update", null);
            foreach (var inv in s_invokes.Where(i => i.time <= Time.time).ToList())
            {
                s_invokes.Remove(inv);
                if (inv.owner) Send(inv.owner, inv.method, null);
            }
            Guard(() => FrameUpdate?.Invoke());
            foreach (Coroutine co in s_coroutines.ToList())
                if (co.m_frame < Time.frameCount && !(co.m_wait is WaitForEndOfFrame) && co.Ready()) Step(co);
            foreach (Coroutine co in s_coroutines.ToList())
                if (co.m_wait is WaitForEndOfFrame) Step(co);
            Input.EndFrame();
            EndFrame();
        }

        static IEnumerable<MonoBehaviour> Behaviours() => s_objects.ToList().SelectMany(g => g.GetComponents<MonoBehaviour>());

        static void EndFrame()
        {
            foreach (var d in s_destroys.Where(d => d.time <= Time.time).ToList())
            {
                s_destroys.Remove(d);
                DestroyNow(d.obj);
            }
            if (s_pendingScene is var (name, op))
            {
                s_pendingScene = null;
                foreach (GameObject root in Roots.Where(r => !r.m_keep)) DestroyNow(root);
                if (s_scenes.TryGetValue(name, out Action build)) Build(build);
                else Debug.LogError("Scene '" + name + "' couldn't be loaded");
                op.isDone = true;
                op.progress = 1;
            }
        }

        internal static AsyncOperation LoadScene(string name)
        {
            var op = new AsyncOperation { progress = 0.9f };
            s_pendingScene = (name, op);
            return op;
        }

        internal static void Register(GameObject go) => s_objects.Add(go);

        internal static void Refresh(GameObject root)
        {
            if (s_deferring > 0 || root.m_destroyed) return;
            foreach (GameObject go in root.transform.Tree().ToList())
                foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                {
                    if (!go.activeInHierarchy) StopCoroutines(mb, c => true);
                    if (go.activeInHierarchy && !mb.m_awoken) { mb.m_awoken = true; Send(mb, "Awake", null); }
                    bool on = mb.isActiveAndEnabled && !mb.m_destroyed;
                    if (on != mb.m_onEnabled)
                    {
                        mb.m_onEnabled = on;
                        Send(mb, on ? "OnEnable" : "OnDisable", null);
                    }
                }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (s_methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            return s_methods[(type, name)] = found;
        }

        internal static bool Send(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null) return false;
            Guard(() => m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg }));
            return true;
        }

        static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_owner = owner, m_method = method };
            co.m_stack.Push(routine);
            s_coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (Coroutine co in s_coroutines.Where(c => c.m_owner == owner && match(c)).ToList()) Finish(co);
        }

        static void Finish(Coroutine co)
        {
            co.m_done = true;
            s_coroutines.Remove(co);
        }

        static void Step(Coroutine co)
        {
            if (co.m_done) return;
            if (!co.m_owner) { Finish(co); return; }
            co.m_frame = Time.frameCount;
            while (co.m_stack.Count > 0)
            {
                IEnumerator top = co.m_stack.Peek();
                bool moved = false;
                Guard(() => moved = top.MoveNext());
                if (!moved) { co.m_stack.Pop(); continue; }
                if (top.Current is IEnumerator inner) { co.m_stack.Push(inner); continue; }
                co.m_wait = top.Current;
                if (co.m_wait is WaitForSeconds w) w.m_until = Time.time + w.m_seconds;
                return;
            }
            Finish(co);
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj != null) s_destroys.Add((obj, Time.time + t));
        }

        static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                foreach (GameObject g in go.transform.Tree().Reverse().ToList())
                {
                    foreach (Component c in g.m_components.ToList()) DestroyComponent(c);
                    g.m_destroyed = true;
                    s_objects.Remove(g);
                }
                go.transform.parent?.m_children.Remove(go.transform);
            }
            else if (obj is Component c && !(c is Transform)) { DestroyComponent(c); c.gameObject.m_components.Remove(c); }
            else obj.m_destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.m_onEnabled) { mb.m_onEnabled = false; Send(mb, "OnDisable", null); }
                if (mb.m_awoken) Send(mb, "OnDestroy", null);
                StopCoroutines(mb, co => true);
            }
            c.m_destroyed = true;
        }

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            s_deferring++;
            GameObject copy;
            try { copy = CloneTree(src, map); }
            finally { s_deferring--; }
            copy.name = src.name + "(Clone)";
            if (position.HasValue) { copy.transform.position = position.Value; copy.transform.rotation = rotation.Value; }
            foreach (Component c in map.Values.OfType<Component>()) Remap(c, map);
            Refresh(copy);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag };
            map[src] = go;
            go.SetActiveSilently(src.activeSelf);
            if (src.transform is RectTransform rt) go.AddComponent<RectTransform>().sizeDelta = rt.sizeDelta;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            map[src.transform] = go.transform;
            foreach (Component c in src.m_components.Skip(1))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = go;
                if (c is Behaviour b) ((Behaviour)n).SetEnabledSilently(b.enabled);
                foreach (FieldInfo f in Fields(c.GetType())) f.SetValue(n, f.GetValue(c));
                go.m_components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in src.transform.m_children)
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        /// <summary>
        /// Copies every field not marked NonSerialized on engine types but only public fields on
        /// other types, so private fields marked SerializeField are not cloned as Unity would clone
        /// them; delegate fields are skipped.
        /// </summary>
        static IEnumerable<FieldInfo> Fields(Type type)
        {
            bool engine = type.Assembly == typeof(Object).Assembly;
            for (Type t = type; t != typeof(Behaviour) && t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((engine || f.IsPublic) && !f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType)) yield return f;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            object Map(object v) => v is Object o && map.TryGetValue(o, out Object m) ? m : v;
            foreach (FieldInfo f in Fields(c.GetType()))
            {
                object v = f.GetValue(c);
                // Each clone gets a new, empty event, so persistent listeners are not carried over
                // as Unity carries them.
                if (v is Events.UnityEventBase) v = Activator.CreateInstance(v.GetType());
                else if (v is Array a)
                {
                    var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) n.SetValue(Map(a.GetValue(i)), i);
                    v = n;
                }
                else if (v is IList l && v.GetType().IsGenericType)
                {
                    var n = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object e in l) n.Add(Map(e));
                    v = n;
                }
                else v = Map(v);
                f.SetValue(c, v);
            }
        }
    }

    public class YieldInstruction { }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal string m_method;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal object m_wait;
        internal int m_frame;
        internal bool m_done;

        internal bool Ready() => m_wait switch
        {
            WaitForSeconds w => Time.time >= w.m_until,
            Coroutine c => c.m_done,
            AsyncOperation op => op.isDone,
            CustomYieldInstruction y => !y.keepWaiting,
            _ => true
        };
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;
        internal float m_until;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    public enum RuntimeInitializeLoadType { AfterSceneLoad, BeforeSceneLoad }

    [AttributeUsage(AttributeTargets.Method)]
    public class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
        public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType = RuntimeInitializeLoadType.AfterSceneLoad) { }
    }

    /// <summary>
    /// There is no timeScale: scaled and unscaled time always advance by the same step.
    /// </summary>
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    /// <summary>
    /// Holds only five keys, and their numbers differ from Unity's, where Backspace is 8, Return
    /// 13, Escape 27 and Space 32.
    /// </summary>
    public enum KeyCode { None, Escape, Return, Space, Backspace }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public static class Input
    {
        static bool s_held, s_wasHeld;
        static readonly HashSet<KeyCode> s_keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }

        public static void SetPointer(Vector3 position, bool held)
        {
            mousePosition = position;
            s_held = held;
        }

        public static void PressKey(KeyCode key) => s_keys.Add(key);

        internal static void EndFrame()
        {
            s_wasHeld = s_held;
            s_keys.Clear();
        }

        public static bool GetKeyDown(KeyCode key) => s_keys.Contains(key);
        /// <summary>
        /// Only the left button (0) is tracked; Unity reports the right and middle buttons too.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && s_held;
        public static bool GetMouseButtonDown(int button) => button == 0 && s_held && !s_wasHeld;
        public static bool GetMouseButtonUp(int button) => button == 0 && !s_held && s_wasHeld;
    }

    /// <summary>
    /// Fixed size, unlike Unity, which reports the real screen or window.
    /// </summary>
    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
    }

    /// <summary>
    /// Messages go to the console with a text prefix; there is no overload taking a context object
    /// as in Unity.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => EngineHost.LoadScene(sceneName);
        /// <summary>
        /// Scenes are looked up by name only; Unity also accepts a build index.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName) => EngineHost.LoadScene(sceneName);
    }
}
