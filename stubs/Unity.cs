// A plain stand-in for the Unity engine, which is not here: only what the scripts call and what the host needs to run
// frames. Objects, transforms, scenes and the frame do their real work; nothing is drawn and there is no physics.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal static readonly List<GameObject> doomed = new();

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)");
            // Unity copies the whole hierarchy and keeps the original's active state. This copies
            // only the object's own components, each by a shallow member copy, with no children,
            // and the clone is always active.
            foreach (var c in original.components.Where(c => c is not Transform)) copy.Add((Component)c.MemberwiseClone());
            (copy.transform.localPosition, copy.transform.localRotation) = (position, rotation);
            return copy;
        }

        public static void Destroy(GameObject obj)
        {
            if (obj != null) doomed.Add(obj);
        }

        /// <summary>
        /// Marks the root of any object here; Unity applies this only to root objects and otherwise
        /// just logs a warning.
        /// </summary>
        public static void DontDestroyOnLoad(GameObject target) => target.transform.root.gameObject.kept = true;

        public static T FindAnyObjectByType<T>() where T : Object =>
            SceneManager.objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        public readonly Transform transform;
        internal readonly List<Component> components = new();
        internal bool kept;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = Add(new Transform());
            SceneManager.objects.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new() => Add(new T());

        internal T Add<T>(T c) where T : Component
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Checks only the object's own flag, so a child of a hidden parent is still found, unlike
        /// Unity, which finds only objects active in the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => SceneManager.objects.Find(o => o.activeSelf && o.name == name);

        public void SendMessage(string methodName, object value = null)
        {
            // A method name no script has is ignored silently here; Unity by default logs an error
            // when nothing receives the message.
            foreach (var s in components.OfType<MonoBehaviour>().ToList()) s.Call(methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() => SceneManager.objects.Where(o => o.transform.IsChildOf(transform))
            .Prepend(gameObject).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        internal void Call(string methodName, object value = null)
        {
            var m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(this, m.GetParameters().Length > 0 ? new[] { value } : null);
        }
    }

    public class ScriptableObject : Object { }
    public class Texture2D : Object { }
    public class AudioClip : Object { }
    public class Rigidbody : Component { }
    public class Camera : Behaviour { }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// The one-shot object plays nothing and is never destroyed; Unity removes it once the clip
        /// ends.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => new GameObject("One shot audio")
            { transform = { localPosition = position } }.Add(new AudioSource { clip = clip, isPlaying = true });
    }

    public class Collision
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
    }

    public class Transform : Component
    {
        public Transform parent;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Transform root => parent == null ? this : parent.root;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation => parent == null ? localRotation : parent.rotation * localRotation;

        public void Translate(float x, float y, float z) => localPosition += localRotation * new Vector3(x, y, z);
        public void Rotate(float x, float y, float z) => localRotation *= Quaternion.Euler(x, y, z);
        public Vector3 TransformDirection(float x, float y, float z) => rotation * new Vector3(x, y, z);
        public bool IsChildOf(Transform t) => this == t || parent != null && parent.IsChildOf(t);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            var (world, turn) = (position, rotation);
            parent = p;
            if (worldPositionStays) (position, localRotation) = (world, Quaternion.Inverse(p?.rotation ?? Quaternion.identity) * turn);
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
        public static Vector3 zero => default;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) => (this.x, this.y, this.z, this.w) = (x, y, z, w);
        public static Quaternion identity => new(0, 0, 0, 1);
        public static Quaternion Inverse(Quaternion q) => new(-q.x, -q.y, -q.z, q.w);

        // Unity's order: about z, then x, then y, in degrees.
        public static Quaternion Euler(float x, float y, float z) => Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);

        static Quaternion Axis(float ax, float ay, float az, float degrees)
        {
            var (s, c) = MathF.SinCos(degrees * MathF.PI / 360);
            return new(ax * s, ay * s, az * s, c);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
            return new(r.x, r.y, r.z);
        }
    }

    public static class Random
    {
        static readonly System.Random draw = new();
        public static int Range(int minInclusive, int maxExclusive) => draw.Next(minInclusive, maxExclusive);
    }

    public static class Resources
    {
        public static readonly Dictionary<string, Object> assets = new();
        public static T Load<T>(string path) where T : Object => assets.GetValueOrDefault(path) as T;
    }

    public static class Input
    {
        public static int? pressed;
        public static bool GetMouseButtonDown(int button) => pressed == button;
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState;
    }

    public static class Application
    {
        public static event Action quitting;
        /// <summary>
        /// Only raises quitting; a Unity player also closes the application.
        /// </summary>
        public static void Quit() => quitting?.Invoke();

        // Run by the host: a pending load, Start for new scripts, the host's events, Update, OnGUI, the destroys.
        public static void Frame(Action events = null)
        {
            SceneManager.LoadPending();
            foreach (var s in Scripts().Where(s => !s.started))
            {
                s.started = true;
                s.Call("Start");
            }
            events?.Invoke();
            foreach (var s in Scripts()) s.Call("Update");
            foreach (var s in Scripts()) s.Call("OnGUI");
            SceneManager.objects.RemoveAll(o => Object.doomed.Any(d => o.transform.IsChildOf(d.transform)));
            Object.doomed.Clear();
            Input.pressed = null;
        }

        static List<MonoBehaviour> Scripts() =>
            SceneManager.objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
    }
}

namespace UnityEngine.SceneManagement
{
    public record struct Scene(string name);

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        public static readonly List<GameObject> objects = new();
        public static Action<string> build;
        static string active, pending;

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => pending = sceneName;
        public static Scene GetActiveScene() => new(active);
        public static Scene GetSceneByName(string name) => name == active ? new(name) : default;

        internal static void LoadPending()
        {
            if (pending == null) return;
            objects.RemoveAll(o => !o.transform.root.gameObject.kept);
            (active, pending) = (pending, null);
            build(active);
        }
    }
}

namespace UnityEngine.UI { }

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text;
    }
}
