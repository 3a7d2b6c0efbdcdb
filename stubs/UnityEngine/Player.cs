// Stand-in for the Unity player's loop (not the engine). The host registers and builds the levels and
// drives the frames: Awake and OnEnable when a level loads, Start before an object's first Update, then each
// frame a physics step, Update, coroutines and OnGUI; Destroy and LoadLevel take effect at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Player
    {
        /// <summary>
        /// Every frame advances time by this fixed step, and deltaTime always returns it, unlike
        /// the engine, where the frame time varies.
        /// </summary>
        public const float FrameTime = 0.02f;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<string> levelNames = new List<string>();
        static readonly List<Action> builders = new List<Action>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<GameObject> doomed = new List<GameObject>();
        static readonly List<(float due, GameObject target, string method, object value)> messages =
            new List<(float, GameObject, string, object)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static int? pendingLevel;
        internal static bool quit;

        // What the log and the exceptions of scripts said, and the names of the sounds played.
        public static readonly List<string> log = new List<string>();
        public static readonly List<string> sounds = new List<string>();
        public static bool hasQuit => quit;
        public static int loadedLevel { get; private set; }
        public static string loadedLevelName => levelNames[loadedLevel];

        sealed class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float until;
        }

        // A new run: nothing loaded, time at zero, empty prefs, data kept in the given folder.
        public static void Reset(string dataPath)
        {
            roots.Clear(); levelNames.Clear(); builders.Clear(); routines.Clear(); doomed.Clear(); messages.Clear();
            log.Clear(); sounds.Clear(); PlayerPrefs.values.Clear(); Store.paid.Clear();
            pendingLevel = null; quit = false; iPhoneKeyboard.open = null;
            Time.time = 0; Input.mouse = default; Input.held = Input.wasHeld = false; Input.key = KeyCode.None;
            Application.persistentDataPath = dataPath;
        }

        public static void AddLevel(string name, Action build)
        {
            levelNames.Add(name);
            builders.Add(build);
        }

        // Takes a built object out of the level, so that it is a prefab for Instantiate.
        public static GameObject Prefab(GameObject go)
        {
            roots.Remove(go);
            return go;
        }

        // Every object of the loaded level (and those kept across loads), depth first.
        public static IEnumerable<GameObject> Objects() => roots.ToArray().SelectMany(Subtree);
        internal static IEnumerable<GameObject> ActiveObjects() => Objects().Where(o => o.activeInHierarchy);

        static IEnumerable<GameObject> Subtree(GameObject go) =>
            new[] { go }.Concat(go.transform.children.ToArray().SelectMany(c => Subtree(c.gameObject)));

        public static void LoadLevel(int index)
        {
            foreach (var go in roots.ToArray())
                if (!go.kept) { roots.Remove(go); MarkDestroyed(go); }
            int first = roots.Count;
            builders[index]();
            loadedLevel = index;
            Wake(roots.Skip(first).ToArray().SelectMany(Subtree).ToList());
        }

        // Types into the open keyboard and finishes it; false when none is open.
        public static bool Type(string text)
        {
            if (iPhoneKeyboard.open == null) return false;
            iPhoneKeyboard.open.text = text;
            iPhoneKeyboard.open.done = true;
            iPhoneKeyboard.open = null;
            return true;
        }

        public static void Frame(Vector3 mouse, bool held, KeyCode key = KeyCode.None)
        {
            Input.mouse = mouse; Input.held = held; Input.key = key;
            Time.time += FrameTime;
            foreach (var m in messages.Where(m => m.due <= Time.time).ToList())
            {
                messages.Remove(m);
                if (!m.target.destroyed) m.target.SendMessage(m.method, m.value);
            }
            foreach (var b in Behaviours())
                if (!b.started && Live(b)) { b.started = true; Call(b, "Start"); }
            foreach (var body in ActiveObjects().Select(o => o.rigidbody).Where(r => r != null).ToList())
                body.Step(FrameTime);
            foreach (var b in Behaviours())
                if (b.started && Live(b)) Call(b, "Update");
            foreach (var r in routines.ToArray())
                if (!Live(r.owner)) routines.Remove(r);
                else if (r.until <= Time.time) Advance(r);
            foreach (var b in Behaviours())
                if (b.started && Live(b)) Call(b, "OnGUI");
            foreach (var go in doomed)
            {
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                else roots.Remove(go);
                // Destroyed objects get no OnDisable or OnDestroy call in this stub, while Unity
                // sends both.
                MarkDestroyed(go);
            }
            doomed.Clear();
            if (pendingLevel is int level)
            {
                pendingLevel = null;
                if (level >= 0) LoadLevel(level);
            }
            Input.wasHeld = held;
            Input.key = KeyCode.None;
        }

        static List<MonoBehaviour> Behaviours() => Objects().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        static bool Live(MonoBehaviour b) => !b.gameObject.destroyed && b.gameObject.activeInHierarchy && b.enabled;

        static void Wake(List<GameObject> objects)
        {
            foreach (var go in objects)
                foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
                {
                    b.awoken = true;
                    Call(b, "Awake");
                    // Awake runs here for every behaviour of the new objects, even on inactive
                    // objects, whereas Unity calls Awake only once an object is active.
                    if (go.activeInHierarchy && b.enabled) Call(b, "OnEnable");
                }
        }

        static void MarkDestroyed(GameObject go)
        {
            foreach (var o in Subtree(go)) o.destroyed = true;
        }

        // A script's callback: an exception is logged and the frame goes on, as in the engine.
        internal static void Call(MonoBehaviour b, string name, object value = null)
        {
            var key = (b.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return;
            try
            {
                method.Invoke(b, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                log.Add("exception in " + b.GetType().Name + "." + name + ": " + e.InnerException);
            }
        }

        internal static void SetActive(GameObject go, bool state, bool recursive)
        {
            var subtree = Subtree(go).ToList();
            var before = subtree.Where(o => o.activeInHierarchy).ToHashSet();
            // Only OnEnable follows a change; deactivating an object calls no OnDisable here,
            // unlike Unity.
            foreach (var o in recursive ? subtree : new List<GameObject> { go }) o.activeSelf = state;
            foreach (var o in subtree)
                if (o.activeInHierarchy && !before.Contains(o))
                    foreach (var b in o.components.OfType<MonoBehaviour>().Where(b => b.awoken && b.enabled).ToList())
                        Call(b, "OnEnable");
        }

        internal static void Destroy(Object obj)
        {
            // A component passed here is ignored, while Unity's Destroy removes that component
            // from its object.
            if (obj is GameObject go && !doomed.Contains(go)) doomed.Add(go);
        }

        internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = Copy(original, null);
            copy.transform.localPosition = position;
            // Only the z angle of the rotation is applied to the copy; Unity applies the whole
            // rotation.
            copy.transform.localAngle = rotation.zAngle;
            Wake(Subtree(copy).ToList());
            return copy;
        }

        static GameObject Copy(GameObject source, Transform parent)
        {
            var go = parent == null ? new GameObject(source.name + "(Clone)") : new GameObject(source.name, parent);
            go.activeSelf = source.activeSelf;
            Transform from = source.transform, to = go.transform;
            to.localPosition = from.localPosition;
            to.localScale = from.localScale;
            to.localAngle = from.localAngle;
            foreach (var c in source.components.Skip(1)) go.components.Add(c.CopyTo(go));
            foreach (var child in from.children) Copy(child.gameObject, to);
            return go;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            var r = new Routine { owner = owner, steps = steps };
            routines.Add(r);
            Advance(r);
        }

        // Runs a coroutine to its next yield: WaitForSeconds against Time.time, anything else to the next frame.
        static void Advance(Routine r)
        {
            try
            {
                if (!r.steps.MoveNext()) routines.Remove(r);
                else r.until = Time.time + (r.steps.Current is WaitForSeconds w ? w.seconds : FrameTime / 2);
            }
            catch (Exception e)
            {
                routines.Remove(r);
                log.Add("exception in coroutine of " + r.owner.GetType().Name + ": " + e);
            }
        }

        internal static Camera MainCamera() =>
            ActiveObjects().Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        // A message from outside the engine (the store), delivered to the object a second later.
        internal static void Post(GameObject target, string method, object value) =>
            messages.Add((Time.time + 1f, target, method, value));
    }
}
