// Stand-in for the Unity engine (UnityEngine): not Unity, only the members the game calls, with
// Unity's order of Awake, Start, Update and OnDestroy. Engine.cs drives it for the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        internal Object Clone() { return (Object)MemberwiseClone(); }

        /// <summary>
        /// Any argument that is not a GameObject throws InvalidCastException in this stub, so a
        /// component can't be destroyed on its own. Unity removes just that component.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f) { Engine.Destroy((GameObject)obj, t); }

        public static Object Instantiate(Object original)
        {
            // Instantiating a component throws InvalidCastException in this stub. Unity copies the
            // component's whole GameObject and returns the copied component.
            Transform t = ((GameObject)original).transform;
            return Engine.Clone((GameObject)original, t.localPosition, t.localRotation);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Engine.Clone((GameObject)original, position, rotation);
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
        }

        // As in Unity, a destroyed object compares equal to null.
        static bool Alive(Object o) { return !(o is null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b) { return Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true; }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return base.Equals(o); }
        public override int GetHashCode() { return base.GetHashCode(); }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool active = true;
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform = new Transform();

        public GameObject(string name)
        {
            this.name = name;
            transform.gameObject = this;
            components.Add(transform);
            Engine.Objects.Add(this);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            active = value;
            Engine.Awaken(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            Engine.Awaken(this);
            return component;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>()
        {
            return Engine.Tree(this).Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined gives null in this stub, unlike Unity, which throws.
            return Engine.Objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;

        public Transform parent { get { return _parent; } }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            Attach(parent);
            if (worldPositionStays)
            {
                position = p;
                rotation = r;
            }
            Engine.Awaken(gameObject);
        }

        internal void Attach(Transform parent)
        {
            if (_parent != null) _parent.children.Remove(this);
            _parent = parent;
            if (parent != null) parent.children.Add(this);
        }

        public Vector3 position
        {
            // World position here ignores every parent's localScale, which Unity applies. So
            // children of a scaled parent sit at unscaled offsets in this stub.
            get { return _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition; }
            set { localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The viewport math always assumes a 16:9 screen, where Unity uses the camera's actual
        /// aspect.
        /// </summary>
        const float Aspect = 16f / 9f;
        public float fieldOfView = 60f;

        /// <summary>
        /// This stub returns the camera of the first active object tagged MainCamera even when that
        /// camera is disabled. Unity's Camera.main picks only an enabled camera with that tag.
        /// </summary>
        public static Camera main
        {
            get
            {
                GameObject o = GameObject.FindGameObjectWithTag("MainCamera");
                return o == null ? null : o.GetComponent<Camera>();
            }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = v.z * (float)Math.Tan(fieldOfView * Math.PI / 360);
            return new Vector3(0.5f + v.x / (h * Aspect) * 0.5f, 0.5f + v.y / h * 0.5f, v.z);
        }
    }

    /// <summary>A sphere around its object's position.</summary>
    public class Collider : Behaviour
    {
        public float radius = 0.5f;
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float nearest = float.MaxValue;
            Vector3 d = direction * (1f / direction.magnitude);
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                Vector3 oc = c.transform.position - origin;
                float along = Vector3.Dot(oc, d);
                float rest = c.radius * c.radius - (oc.magnitude * oc.magnitude - along * along);
                if (!c.enabled || oc.magnitude <= c.radius || along < 0 || rest < 0) continue;
                float distance = along - (float)Math.Sqrt(rest);
                if (distance < nearest)
                {
                    nearest = distance;
                    hitInfo.collider = c;
                }
            }
            return hitInfo.collider != null;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public enum PlayMode { StopSameLayer, StopAll }

    /// <summary>Plays a clip by name for one second.</summary>
    public class Animation : Behaviour
    {
        string _clip;
        float _startTime;

        public void CrossFade(string animation, float fadeLength, PlayMode mode)
        {
            _clip = animation;
            _startTime = Engine.GameTime;
        }

        /// <summary>
        /// isPlaying is true for one second of game time after CrossFade, whatever the clip's name
        /// or length. No fade happens and the mode is ignored. Unity plays the clip for its own
        /// length and reports false for a clip that does not exist.
        /// </summary>
        public bool isPlaying { get { return _clip != null && Engine.GameTime - _startTime < 1f; } }
    }

    public class AudioSource : Behaviour
    {
        public void Play() { Debug.Log("Sound: " + gameObject.name); }
    }

    public class Sprite : Object { }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> values = new Dictionary<string, string>();
        internal static string file;

        public static int GetInt(string key, int defaultValue = 0)
        {
            string v;
            // A key saved with SetFloat, such as "1.5", makes int.Parse throw FormatException in
            // this stub. Unity's GetInt returns the default for a key stored as another type.
            return values.TryGetValue(key, out v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static void SetInt(string key, int value) { values[key] = value.ToString(CultureInfo.InvariantCulture); }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            string v;
            return values.TryGetValue(key, out v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static void SetFloat(string key, float value) { values[key] = value.ToString("R", CultureInfo.InvariantCulture); }

        public static void Save()
        {
            if (file != null) File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Application
    {
        public static void LoadLevel(string name) { Engine.PendingScene = name; }
        public static void Quit() { Engine.HasQuit = true; }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode { Escape, UpArrow, DownArrow, LeftArrow, RightArrow }

    public static class Input
    {
        public static bool GetKey(KeyCode key) { return Engine.HeldKeys.ContainsKey(key); }
        public static bool GetKeyDown(KeyCode key) { return Engine.PressedKeys.Contains(key); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Random
    {
        static readonly System.Random Source = new System.Random();

        /// <summary>Both ends included.</summary>
        public static float Range(float min, float max) { return min + (max - min) * (float)(Source.Next() / (double)(int.MaxValue - 1)); }

        /// <summary>The maximum is excluded.</summary>
        public static int Range(int min, int max) { return max <= min ? min : Source.Next(min, max); }
    }

    public static class Mathf
    {
        public const float Rad2Deg = (float)(180 / Math.PI);
        public static float Atan(float f) { return (float)Math.Atan(f); }
        public static float Max(float a, float b) { return Math.Max(a, b); }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }
}
