// Part of the Unity stand-in: the engine's game loop. Unity has none of the public members here;
// they are the few calls the host program and the tests use to play the engine's part.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reflection;
using System.Runtime.ExceptionServices;
using DG.Tweening;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        /// <summary>Runs the UniRx timers on game time.</summary>
        internal static readonly HistoricalScheduler Scheduler = new HistoricalScheduler();
        internal static readonly Dictionary<KeyCode, float> HeldKeys = new Dictionary<KeyCode, float>();
        internal static readonly HashSet<KeyCode> PressedKeys = new HashSet<KeyCode>();
        internal static string PendingScene;
        internal static float GameTime;
        static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>();
        /// <summary>Objects to destroy, with the game time left.</summary>
        static readonly Dictionary<GameObject, float> Doomed = new Dictionary<GameObject, float>();
        static bool Loading;

        /// <summary>Set by Application.Quit.</summary>
        public static bool HasQuit { get; internal set; }

        public static string SceneName { get; private set; }

        /// <summary>Names the scene that build makes in code, for Application.LoadLevel.</summary>
        public static void RegisterScene(string name, Action build) { Builders[name] = build; }

        /// <summary>Holds a key from the next frame on for that many seconds, or for one frame.</summary>
        public static void HoldKey(KeyCode key, float seconds)
        {
            HeldKeys[key] = seconds;
            PressedKeys.Add(key);
        }

        /// <summary>PlayerPrefs start from this file, and Save writes it.</summary>
        public static void UsePlayerPrefsFile(string path)
        {
            PlayerPrefs.file = path;
            PlayerPrefs.values = File.Exists(path)
                ? File.ReadAllLines(path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
                : new Dictionary<string, string>();
        }

        /// <summary>Runs one frame that lasts seconds of real time.</summary>
        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            GameTime += Time.deltaTime;
            List<MonoBehaviour> behaviours = Objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour b in behaviours)
            {
                if (!b.started && Runs(b))
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (MonoBehaviour b in behaviours)
            {
                if (b.started && Runs(b)) Call(b, "Update");
            }
            Scheduler.AdvanceBy(TimeSpan.FromSeconds(Time.deltaTime));
            DOTween.Update(Time.deltaTime, seconds);
            foreach (GameObject o in Doomed.Keys.ToList())
            {
                if ((Doomed[o] -= Time.deltaTime) > 0) continue;
                Doomed.Remove(o);
                DestroyNow(o);
            }
            PressedKeys.Clear();
            foreach (KeyCode key in HeldKeys.Keys.ToList())
            {
                if ((HeldKeys[key] -= seconds) <= 1e-4f) HeldKeys.Remove(key);
            }
            if (PendingScene != null) Load();
        }

        static void Load()
        {
            string name = PendingScene;
            PendingScene = null;
            Action build;
            if (!Builders.TryGetValue(name, out build))
            {
                // As Unity does for a scene missing from the build.
                Debug.Log("Scene '" + name + "' couldn't be loaded: it is not in the build");
                return;
            }
            foreach (GameObject o in Objects.Where(o => o.transform.parent == null).ToList()) DestroyNow(o);
            DOTween.Tweens.Clear();
            Doomed.Clear();
            Loading = true;
            build();
            Loading = false;
            SceneName = name;
            foreach (GameObject o in Objects.Where(o => o.transform.parent == null).ToList()) Awaken(o);
        }

        static bool Runs(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        static void Call(MonoBehaviour b, string message)
        {
            MethodInfo method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            try
            {
                // When Start or another message is written as a coroutine, this stub only invokes
                // it. The returned enumerator is dropped and its body never runs, whereas Unity
                // would start it as a coroutine.
                if (method != null) method.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                // The script's own exception is rethrown with its stack, so it leaves Frame and
                // the remaining behaviours get no call that frame. Unity instead logs the
                // exception and goes on to the next script.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        internal static IEnumerable<GameObject> Tree(GameObject o)
        {
            return new[] { o }.Concat(o.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));
        }

        /// <summary>Awake, once, for each behaviour that has become active.</summary>
        internal static void Awaken(GameObject o)
        {
            if (Loading || o.destroyed || !o.activeInHierarchy) return;
            foreach (GameObject g in Tree(o).ToList())
            {
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (!b.awoken && g.activeInHierarchy)
                    {
                        b.awoken = true;
                        Call(b, "Awake");
                    }
                }
            }
        }

        internal static void Destroy(GameObject o, float delay)
        {
            Doomed[o] = delay;
        }

        static void DestroyNow(GameObject o)
        {
            if (o.destroyed) return;
            foreach (GameObject g in Tree(o).ToList())
            {
                g.destroyed = true;
                Objects.Remove(g);
                foreach (Component c in g.components)
                {
                    c.destroyed = true;
                    if (c is MonoBehaviour b && b.awoken) Call(b, "OnDestroy");
                }
            }
            o.transform.Attach(null);
        }

        /// <summary>Copies the whole hierarchy, pointing references inside it at the copy.</summary>
        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copies = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, null, copies);
            copy.transform.localPosition = position;
            copy.transform.localRotation = rotation;
            foreach (Component c in copies.Values.OfType<Component>())
            {
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        Object target;
                        // Only fields that hold an Object directly are pointed at the copy. Arrays
                        // and lists keep referring to the original's objects, whereas Unity remaps
                        // references inside them too.
                        if (f.GetValue(c) is Object o && copies.TryGetValue(o, out target)) f.SetValue(c, target);
                    }
                }
            }
            Awaken(copy);
            return copy;
        }

        static GameObject Copy(GameObject o, Transform parent, Dictionary<Object, Object> copies)
        {
            var g = new GameObject(parent == null ? o.name + "(Clone)" : o.name) { tag = o.tag, active = o.active };
            copies[o] = g;
            copies[o.transform] = g.transform;
            g.transform.localPosition = o.transform.localPosition;
            g.transform.localRotation = o.transform.localRotation;
            g.transform.localScale = o.transform.localScale;
            g.transform.Attach(parent);
            foreach (Component c in o.components.Where(c => !(c is Transform)))
            {
                // MemberwiseClone copies every field, private and non-serialized ones included.
                // Unity's Instantiate copies only serialized fields and leaves the rest at their
                // initial values. Reference fields here stay shared with the original until Clone
                // remaps them.
                var k = (Component)c.Clone();
                k.gameObject = g;
                if (k is MonoBehaviour b) b.awoken = b.started = false;
                g.components.Add(k);
                copies[c] = k;
            }
            foreach (Transform child in o.transform.children) Copy(child.gameObject, g.transform, copies);
            return g;
        }
    }
}
