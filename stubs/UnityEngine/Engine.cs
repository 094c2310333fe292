// Stand-in for the game engine's player loop (not the engine): a fixed frame time, Awake/Start/
// Update/OnDestroy found by name, coroutines, deferred Destroy, Instantiate cloning a prefab, and
// scenes built by builders that a host registers. Engine's public members are the host's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Seconds per frame; the loop runs one fixed step a frame.</summary>
        public const float FrameTime = 1f / 60f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly List<Routine> _routines = new List<Routine>();
        private static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
        private static List<Component> _pendingAwake;
        internal static string pendingScene, activeScene = "";
        internal static int frame;

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public object wait;
            public int frame;
            public float until;
            public bool done;
        }

        public static void RegisterScene(string name, Action build) => _scenes[name] = build;

        /// <summary>An asset: its clones are live, it takes no part in the loop, physics or searches.</summary>
        public static GameObject CreatePrefab(string name) => new GameObject(name) { asset = true };

        /// <summary>The pointer in screen pixels; press and release count on the next frame only.</summary>
        public static void SetPointer(float x, float y) => Input.mousePosition = new Vector3(x, y, 0);
        public static void Press() => Input.down = true;
        public static void Release() => Input.up = true;

        /// <summary>Forgets every object, scene, time and service state (scene builders stay).</summary>
        public static void Reset()
        {
            objects.Clear();
            behaviours.Clear();
            destroyQueue.Clear();
            _routines.Clear();
            pendingScene = null;
            activeScene = "";
            frame = 0;
            Input.down = Input.up = false;
            AudioListener.volume = 1;
            Social.platform = new LocalSocialPlatform();
            Advertisements.Advertisement.initialized = false;
        }

        /// <summary>
        /// Each frame runs only Start and Update on behaviours; unlike Unity there is no
        /// FixedUpdate or LateUpdate pass.
        /// </summary>
        public static void Step(int frames = 1)
        {
            for (int n = 0; n < frames; n++)
            {
                if (pendingScene != null)
                    LoadPending();
                frame++;
                for (int i = 0; i < behaviours.Count; i++)
                {
                    MonoBehaviour b = behaviours[i];
                    if (b.awoken && !b.started && Running(b))
                    {
                        b.started = true;
                        Call(b, "Start");
                    }
                }
                Resume(r => r.wait is WaitForFixedUpdate && r.frame < frame);
                foreach (MonoBehaviour b in behaviours.ToArray())
                    if (b.started && Running(b))
                        Call(b, "Update");
                // A routine that yields anything else, such as a Coroutine, an IEnumerator or a
                // number, matches none of the three checks and never resumes, whereas Unity waits
                // for the nested coroutine or one frame.
                Resume(r => r.wait is WaitForSeconds ? Time.time >= r.until - 1e-4f : r.wait == null && r.frame < frame);
                Resume(r => r.wait is WaitForEndOfFrame);
                while (destroyQueue.Count > 0)
                {
                    Object[] queue = destroyQueue.ToArray();
                    destroyQueue.Clear();
                    foreach (Object o in queue)
                        Remove(o);
                }
                behaviours.RemoveAll(b => b.IsDestroyed);
                objects.RemoveAll(o => o.destroyed);
                Input.down = Input.up = false;
            }
        }

        static void LoadPending()
        {
            string name = pendingScene;
            pendingScene = null;
            if (!_scenes.TryGetValue(name, out Action build))
            {
                Console.WriteLine("error: scene '" + name + "' is not registered");
                return;
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.awoken && !b.IsDestroyed)
                    Call(b, "OnDestroy");
            foreach (GameObject o in objects)
                o.destroyed = true;
            objects.Clear();
            behaviours.Clear();
            destroyQueue.Clear();
            _routines.Clear();
            activeScene = name;
            _pendingAwake = new List<Component>();
            build();
            List<Component> woken = _pendingAwake;
            _pendingAwake = null;
            foreach (Component c in woken)
                Awake(c);
        }

        internal static bool IsLive(GameObject o)
        {
            Transform t = o.transform;
            while (t.parent != null)
                t = t.parent;
            return !o.destroyed && !t.gameObject.asset;
        }

        static bool Running(MonoBehaviour b) => !b.IsDestroyed && IsLive(b.gameObject) && b.gameObject.activeInHierarchy;

        internal static IEnumerable<T> Live<T>() where T : Object =>
            objects.Where(o => IsLive(o) && o.activeInHierarchy)
                .SelectMany(o => o.components.Where(c => !c.destroyed).OfType<T>());

        internal static void Added(Component c)
        {
            if (_pendingAwake != null)
                _pendingAwake.Add(c);
            else
                Awake(c);
        }

        static void Awake(Component c)
        {
            // Only liveness and destruction are checked, so Awake runs even on an inactive object;
            // Unity delays Awake until the object is first active.
            if (!IsLive(c.gameObject) || c.IsDestroyed)
                return;
            if (c is MonoBehaviour b)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            else
                c.EngineAwake();
        }

        private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Calls a message method by name; an exception is printed and the loop goes on.</summary>
        internal static void Call(MonoBehaviour b, string message)
        {
            Type type = b.GetType();
            if (!_methods.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                _methods[(type, message)] = method;
            }
            if (method == null)
                return;
            // The return value is dropped, so a Start written as IEnumerator, which Unity runs as
            // a coroutine, only creates its iterator here.
            try { method.Invoke(b, null); }
            catch (TargetInvocationException e) { Report(e.InnerException, type.Name + "." + message); }
        }

        internal static void Report(Exception e, string where) =>
            Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message + " (in " + where + ")");

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            // An inactive or destroyed owner gets a routine that never runs and no message,
            // whereas Unity logs an error.
            if (Running(owner))
            {
                _routines.Add(r);
                Advance(r);
            }
            return new Coroutine { Stop = () => r.done = true };
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Routine r in _routines.Where(r => r.owner == (object)owner))
                r.done = true;
        }

        static void Advance(Routine r)
        {
            try
            {
                if (!r.body.MoveNext())
                    r.done = true;
            }
            catch (Exception e)
            {
                Report(e, r.owner.GetType().Name + " coroutine");
                r.done = true;
            }
            if (r.done)
                return;
            r.wait = r.body.Current;
            r.frame = frame;
            if (r.wait is WaitForSeconds s)
                r.until = Time.time + s.seconds;
        }

        static void Resume(Func<Routine, bool> ready)
        {
            foreach (Routine r in _routines.Where(r => !r.done && ready(r)).ToArray())
            {
                if (r.done)
                    continue;
                if (!Running(r.owner))
                    r.done = true;
                else
                    Advance(r);
            }
            _routines.RemoveAll(r => r.done);
        }

        static void Remove(Object o)
        {
            if (o is GameObject g && !g.destroyed)
            {
                foreach (Transform child in g.transform.children)
                    Remove(child.gameObject);
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>())
                    if (b.awoken)
                        Call(b, "OnDestroy");
                g.destroyed = true;
                g.transform.SetParent(null, true);
            }
            else if (o is Component c && !c.IsDestroyed)
            {
                if (c is MonoBehaviour b && b.awoken)
                    Call(b, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        /// <summary>Copies the prefab's objects and components with their field values; references
        /// inside the prefab point at the copies. The copy wakes once it is whole.</summary>
        internal static GameObject Clone(GameObject original, Transform parent, bool place, Vector3 position, Quaternion rotation)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, map);
            copy.name = original.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component source && !(source is Transform))
                    CopyFields(source, (Component)pair.Value, map);
            if (parent != null)
                copy.transform.SetParent(parent, false);
            if (place)
            {
                copy.transform.position = position;
                copy.transform.rotation = rotation;
            }
            foreach (Component c in map.Values.OfType<Component>().Where(c => !(c is Transform)).ToArray())
                Added(c);
            return copy;
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name) { layer = source.layer, activeSelf = source.activeSelf };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            foreach (Component c in source.components)
            {
                Component twin = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(twin);
                map[c] = twin;
            }
            return copy;
        }

        /// <summary>Public fields of the game's components (what the engine serializes), every field of
        /// the engine's own.</summary>
        static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.IsPublic || t.Assembly == typeof(Engine).Assembly)
                    {
                        // Private fields of game components are not copied even with
                        // SerializeField, unlike Unity. Arrays and lists are shared with the
                        // prefab rather than copied, and references inside them are not remapped.
                        object value = f.GetValue(source);
                        if (value is Object o && map.TryGetValue(o, out Object twin))
                            value = twin;
                        f.SetValue(copy, value);
                    }
        }
    }

    public class Coroutine { internal Action Stop; }
    public class YieldInstruction { }
    public class WaitForEndOfFrame : YieldInstruction { }
    public class WaitForFixedUpdate : YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float deltaTime => Engine.FrameTime;
        /// <summary>
        /// Time counts whole frames, so 90 frames give 1.5 s and deltaTime is a constant 1/60 s;
        /// Unity measures real time and has timeScale.
        /// </summary>
        public static float time => Engine.frame * Engine.FrameTime;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>A mouse only: no touch screen, so GetTouch throws as the engine does with no touch.</summary>
    public static class Input
    {
        internal static bool down, up;
        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Only button 0 is reported; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static Touch GetTouch(int index) => throw new ArgumentException("Index out of bounds.");
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    /// <summary>A load takes effect at the start of the next frame; statics survive it.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}
