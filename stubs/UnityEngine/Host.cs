// Stand-in for the Unity player loop. Host is the one small API through which the example (the
// player's part) and the tests register and load scenes, press keys and run frames; the rest of
// this file stands in for Time, Input, SceneManager, Application, Resources, Debug and PlayerPrefs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, GameObject> resources = new Dictionary<string, GameObject>();
        static List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<Type, Dictionary<string, Func<Component, object, object>>> messages = new Dictionary<Type, Dictionary<string, Func<Component, object, object>>>();
        static bool building;
        static string pendingScene;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        /// <summary>The name of the scene now loaded.</summary>
        public static string SceneName { get; private set; }

        /// <summary>How many scenes have been loaded so far.</summary>
        public static int Loads { get; private set; }

        /// <summary>Registers a scene by name; the builder makes its objects in code.</summary>
        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>Registers a prefab that Resources.Load finds by name.</summary>
        public static void AddResource(string name, GameObject prefab) { resources[name] = Prefab(prefab); }

        /// <summary>Takes an object and its children out of the scene: an asset, never found or updated.</summary>
        public static GameObject Prefab(GameObject go)
        {
            foreach (GameObject g in Tree(go)) { g.inScene = false; objects.Remove(g); }
            return go;
        }

        /// <summary>Presses a key for the next frame.</summary>
        public static void PressKey(KeyCode key) { keysDown.Add(key); }

        /// <summary>The scene's objects, parents before their children, in hierarchy order.</summary>
        public static IEnumerable<GameObject> Hierarchy()
        {
            return objects.Where(g => g.transform.parent == null).ToList().SelectMany(Tree);
        }

        /// <summary>Starts the player: the clock at zero, normal speed, then the first scene.</summary>
        public static void Boot(string firstScene)
        {
            Time.time = 0;
            Time.frameCount = 0;
            Time.timeScale = 1;
            keysDown.Clear();
            LoadScene(firstScene);
        }

        /// <summary>Unloads the current scene and builds the named one; its objects then wake.</summary>
        public static void LoadScene(string name)
        {
            pendingScene = null;
            foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
            objects = new List<GameObject>();
            coroutines.Clear();
            doomed.Clear();
            Physics.Reset();
            SceneName = name;
            Loads++;
            building = true;
            try { scenes[name](); }
            finally { building = false; }
            foreach (GameObject g in objects.ToList()) if (g.activeInHierarchy) Wake(g);
        }

        /// <summary>Runs the given number of frames.</summary>
        public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

        /// <summary>One frame: starts, fixed update and physics (not while paused), update,
        /// coroutines, destruction, then a scene switch if one was asked for.</summary>
        public static void Frame()
        {
            foreach (MonoBehaviour b in Live())
                if (!b.started && Due(b)) { b.started = true; Send(b, "Start"); }
            // Every frame lasts exactly 0.02 s times timeScale here, unlike Unity, where deltaTime
            // is the measured time between frames.
            Time.deltaTime = 0.02f * Time.timeScale;
            if (Time.timeScale > 0)
            {
                // FixedUpdate and the physics step run exactly once per unpaused frame in this
                // stub, unlike Unity, which runs them zero, one or several times per frame to keep
                // pace with fixedDeltaTime.
                foreach (MonoBehaviour b in Live()) if (Due(b)) Send(b, "FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
            }
            Time.time += Time.deltaTime;
            Time.frameCount++;
            foreach (MonoBehaviour b in Live()) if (b.started && Due(b)) Send(b, "Update");
            RunCoroutines();
            keysDown.Clear();
            foreach (var d in doomed.ToList())
                if (d.Value <= Time.time) { doomed.Remove(d); DestroyNow(d.Key); }
            if (pendingScene != null) LoadScene(pendingScene);
        }

        static List<MonoBehaviour> Live()
        {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>())
                .Where(b => b.awoken).ToList();
        }

        /// <summary>Still enabled, alive and active when its turn comes in the frame.</summary>
        static bool Due(MonoBehaviour b) { return b.enabled && !b.destroyed && b.gameObject.activeInHierarchy; }

        internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => !g.destroyed); }

        internal static IEnumerable<GameObject> Tree(GameObject g)
        {
            yield return g;
            foreach (Transform c in g.transform.children.ToList())
                foreach (GameObject d in Tree(c.gameObject)) yield return d;
        }

        internal static void Register(GameObject g) { g.inScene = true; objects.Add(g); }

        internal static void RequestScene(string name) { pendingScene = name; }

        static void Wake(GameObject g)
        {
            foreach (Component c in g.components.ToList())
            {
                if (c.awoken || c.destroyed) continue;
                c.awoken = true;
                Send(c, "Awake");
                if (!(c is Behaviour) || ((Behaviour)c).enabled) Send(c, "OnEnable");
            }
        }

        internal static void ActivationChanged(GameObject g, bool nowActive)
        {
            if (building || !g.inScene) return;
            foreach (GameObject d in Tree(g))
            {
                if (d != g && !d.activeSelf) continue;
                if (nowActive) Wake(d);
                foreach (Behaviour b in d.components.OfType<Behaviour>().ToList())
                {
                    if (!b.awoken || !b.enabled) continue;
                    if (nowActive) { if (d.components.Contains(b)) Send(b, "OnEnable"); }
                    else Send(b, "OnDisable");
                }
            }
        }

        internal static void ComponentAdded(Component c)
        {
            if (!building && c.gameObject.inScene && c.gameObject.activeInHierarchy) Wake(c.gameObject);
        }

        /// <summary>Calls a message (Awake, Update, OnTriggerEnter, ...) by name, private or not;
        /// an exception is logged and the frame goes on, as in Unity.</summary>
        internal static void Send(Component c, string message, object arg = null)
        {
            if (!(c is MonoBehaviour)) return;
            Type t = c.GetType();
            Dictionary<string, Func<Component, object, object>> table;
            if (!messages.TryGetValue(t, out table)) messages[t] = table = new Dictionary<string, Func<Component, object, object>>();
            Func<Component, object, object> call;
            if (!table.TryGetValue(message, out call)) table[message] = call = Compile(t, message);
            if (call == null) return;
            try
            {
                object r = call(c, arg);
                if (r is IEnumerator) StartCoroutine((MonoBehaviour)c, (IEnumerator)r);
            }
            catch (Exception e) { Debug.LogException(e); }
        }

        /// <summary>A fast call of the message method, or null if the type has none.</summary>
        static Func<Component, object, object> Compile(Type t, string message)
        {
            MethodInfo m = null;
            for (Type s = t; s != typeof(MonoBehaviour) && m == null; s = s.BaseType)
                m = s.GetMethod(message, AnyInstance | BindingFlags.DeclaredOnly);
            if (m == null) return null;
            var self = Expression.Parameter(typeof(Component));
            var arg = Expression.Parameter(typeof(object));
            ParameterInfo[] ps = m.GetParameters();
            Expression body = Expression.Call(Expression.Convert(self, t), m,
                ps.Length == 1 ? new Expression[] { Expression.Convert(arg, ps[0].ParameterType) } : new Expression[0]);
            body = m.ReturnType == typeof(void) ? Expression.Block(body, Expression.Constant(null)) : (Expression)Expression.Convert(body, typeof(object));
            return Expression.Lambda<Func<Component, object, object>>(body, self, arg).Compile();
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner, routine = routine, startFrame = Time.frameCount };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext()) { coroutines.Remove(co); return; }
            }
            catch (Exception e) { coroutines.Remove(co); Debug.LogException(e); return; }
            WaitForSeconds w = co.routine.Current as WaitForSeconds;
            // Only WaitForSeconds delays a coroutine here; any other yielded value, including a
            // nested routine, resumes it next frame, unlike Unity, which waits for a yielded
            // coroutine to finish.
            co.resumeAt = w == null ? Time.time : Time.time + w.seconds;
            co.startFrame = Time.frameCount;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (!co.owner || !co.owner.gameObject.activeInHierarchy) { coroutines.Remove(co); continue; }
                if (co.startFrame < Time.frameCount && co.resumeAt <= Time.time) Step(co);
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (obj) doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        static void DestroyNow(Object obj)
        {
            if (!obj) return;
            GameObject g = obj as GameObject;
            if (g == null)
            {
                Component c = (Component)obj;
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            if (g.activeInHierarchy) ActivationChanged(g, false);
            foreach (GameObject d in Tree(g).ToList())
            {
                d.destroyed = true;
                foreach (Component c in d.components) c.destroyed = true;
                objects.Remove(d);
            }
            if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
        }

        /// <summary>Instantiate: clones an object with its children and components, points
        /// references inside the clone at the cloned parts, and wakes the clone at once.</summary>
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject root = original is Component ? ((Component)original).gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            List<GameObject> tree = Tree(root).ToList();
            foreach (GameObject g in tree)
            {
                map[g] = g.RawClone();
                foreach (Component c in g.components) map[c] = c.RawClone();
            }
            foreach (Object copy in map.Values.ToList()) Remap(copy, map);
            GameObject clone = (GameObject)map[root];
            clone.transform.parentTr = null;
            clone.name = root.name + "(Clone)";
            foreach (GameObject g in tree)
            {
                GameObject c = (GameObject)map[g];
                c.destroyed = false;
                foreach (Component k in c.components) { k.awoken = false; k.started = false; k.destroyed = false; k.OnCloned(); }
                Register(c);
            }
            if (position.HasValue) clone.transform.position = position.Value;
            if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            if (!building && clone.activeSelf) foreach (GameObject g in Tree(clone).ToList()) if (g.activeInHierarchy) Wake(g);
            return original is Component ? (Object)clone.components[root.components.IndexOf((Component)original)] : clone;
        }

        static void Remap(object copy, Dictionary<Object, Object> map)
        {
            for (Type t = copy.GetType(); t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(AnyInstance | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(copy);
                    if (v is Object && map.ContainsKey((Object)v)) f.SetValue(copy, map[(Object)v]);
                    else if (v is Array)
                    {
                        Array a = (Array)((Array)v).Clone();
                        for (int i = 0; i < a.Length; i++)
                        {
                            Object o = a.GetValue(i) as Object;
                            if (!ReferenceEquals(o, null) && map.ContainsKey(o)) a.SetValue(map[o], i);
                        }
                        f.SetValue(copy, a);
                    }
                    else if (v is IList && v.GetType().IsGenericType && !(v is Array))
                    {
                        IList l = (IList)Activator.CreateInstance(v.GetType());
                        foreach (object o in (IList)v) l.Add(o is Object && map.ContainsKey((Object)o) ? map[(Object)o] : o);
                        f.SetValue(copy, l);
                    }
                }
            }
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// fixedDeltaTime is fixed at 0.02 in this stub, unlike Unity, where it can be set.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    /// <summary>
    /// Only these keys exist, and their numbers are their order here, not Unity's values, where
    /// Space is 32 and A is 97.
    /// </summary>
    public enum KeyCode
    {
        None, Space, Return, Escape, Tab, Backspace,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        UpArrow, DownArrow, LeftArrow, RightArrow
    }

    public static class Input
    {
        /// <summary>
        /// Only GetKeyDown is offered, and a key counts as down for just the one frame after
        /// PressKey, since Frame clears keysDown.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return Host.keysDown.Contains(key); }
    }

    public static class Application
    {
        /// <summary>No browser here: says on standard output which address it opens.</summary>
        public static void OpenURL(string url) { Console.WriteLine("Opening URL: " + url); }
        public static void LoadLevel(string name) { Host.RequestScene(name); }
    }

    public static class Resources
    {
        public static Object Load(string path) { GameObject g; return Host.resources.TryGetValue(path, out g) ? g : null; }
    }

    public static class Debug
    {
        /// <summary>
        /// Log lines go to standard error instead of Unity's player log, so standard output keeps
        /// only what Program and Shell print.
        /// </summary>
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogException(Exception e) { Console.Error.WriteLine("Exception: " + e); }
    }

    /// <summary>Saved settings, kept in a plain key-value file whose path is the environment
    /// variable PLAYERPREFS_PATH (default: playerprefs.txt in the working folder).</summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// The file is read once, when PlayerPrefs is first touched; later changes to the file are
        /// not seen.
        /// </summary>
        static readonly Dictionary<string, object> values = Read();

        static string Path
        {
            get { return Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "playerprefs.txt"; }
        }

        static Dictionary<string, object> Read()
        {
            var d = new Dictionary<string, object>();
            if (!File.Exists(Path)) return d;
            foreach (string line in File.ReadAllLines(Path))
            {
                string[] p = line.Split('\t');
                if (p.Length != 3) continue;
                d[p[0]] = p[1] == "f" ? (object)float.Parse(p[2], System.Globalization.CultureInfo.InvariantCulture) : int.Parse(p[2]);
            }
            return d;
        }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }
        public static float GetFloat(string key, float defaultValue)
        {
            object v;
            return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteAll() { values.Clear(); }

        static string written;

        public static void Save()
        {
            string text = string.Join("\n", values.Select(kv => kv.Key + "\t" + (kv.Value is float ? "f\t" +
                ((float)kv.Value).ToString("R", System.Globalization.CultureInfo.InvariantCulture) : "i\t" + kv.Value)));
            if (text != written) File.WriteAllText(Path, text);
            written = text;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string name) { Host.RequestScene(name); }
    }
}
