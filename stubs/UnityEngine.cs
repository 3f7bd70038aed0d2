// Plain stand-in for Unity's engine: the objects, components and services that the scripts in src/
// call, written from those callers. Engine.cs runs them; nothing here draws, plays or simulates more.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Comparisons and truth tests look only at the reference, so no object here compares equal
        /// to null the way a destroyed Unity object does.
        /// </summary>
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null);
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !ReferenceEquals(a, b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static Object FindObjectOfType(Type type) =>
            Engine.Components<Component>().FirstOrDefault(type.IsInstanceOfType);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        /// <summary>
        /// Any string can be set as a tag here, whereas Unity throws when a tag is not defined in
        /// the project.
        /// </summary>
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)AddComponent(typeof(Transform));
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Activation sends no OnEnable or OnDisable, which Unity sends to the object's scripts.
        /// </summary>
        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            activeSelf = value;
            Engine.Report((value ? "shown " : "hidden ") + name);
            if (value && !Engine.building) Wake();
        }

        // Awake runs once, when the object is first active in a loaded scene.
        internal void Wake()
        {
            if (!activeInHierarchy) return;
            foreach (var b in components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                b.awoken = true;
                Engine.Call(b, "Awake");
            }
            foreach (var child in transform.children.ToList()) child.gameObject.Wake();
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>
        /// Awake waits for the next Wake (a scene load or SetActive(true)), whereas Unity calls it
        /// inside AddComponent when the object is already active.
        /// </summary>
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public bool CompareTag(string t) => tag == t;

        public void SendMessage(string methodName, object value)
        {
            bool found = false;
            foreach (var b in components.OfType<MonoBehaviour>())
                found |= Engine.Call(b, methodName, value);
            if (!found) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        GameObject owner;
        /// <summary>
        /// The name is copied once, when the component is added; in Unity a component's name is
        /// always its object's current name.
        /// </summary>
        public GameObject gameObject { get => owner; internal set { owner = value; name = value.name; } }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string t) => gameObject.CompareTag(t);
    }

    public class Behaviour : Component
    {
        bool on = true;
        public bool enabled
        {
            get => on;
            set { if (on != value) { on = value; Engine.Report(name + "." + GetType().Name + (value ? " on" : " off")); } }
        }
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        public void Invoke(string methodName, float time) => Engine.Schedule(this, methodName, time);
        /// <summary>
        /// Coroutines start even on an inactive object and keep running when it is deactivated;
        /// Unity refuses the first and stops them on the second. No Coroutine handle is returned.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.StartRoutine(routine);
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 pos;
        /// <summary>
        /// Rotation only serves forward here; it does not turn or move children as a Unity parent's
        /// rotation would.
        /// </summary>
        public Quaternion rotation = Quaternion.identity;
        public Transform parent { get; private set; }

        // Children keep their place relative to a parent that moves.
        public Vector3 position
        {
            get => pos;
            set
            {
                var delta = value - pos;
                pos = value;
                foreach (var child in children) child.position += delta;
            }
        }

        public Vector3 forward => rotation * Vector3.forward;

        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            if (p) Engine.Report(name + " now in " + p.name);
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            // v + 2w(u x v) + 2u x (u x v), with u the vector part of q
            var u = new Vector3(q.x, q.y, q.z);
            var t = Cross(u, v) * 2;
            return v + t * q.w + Cross(u, t);
        }

        static Vector3 Cross(Vector3 a, Vector3 b) =>
            new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("error: " + message);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Time
    {
        static float scale = 1;
        public static float timeScale
        {
            get => scale;
            set { if (scale != value) { scale = value; Engine.Report(value == 0 ? "time frozen" : "time runs at " + value); } }
        }
    }

    public static class Input
    {
        /// <summary>
        /// Every axis reads 0, as if no key or stick were ever pressed.
        /// </summary>
        public static float GetAxis(string axisName) => 0;
    }

    // Kept in memory for the life of the process.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key) => ints.TryGetValue(key, out var v) ? v : 0;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static bool HasKey(string key) => ints.ContainsKey(key);
        public static void DeleteAll() => ints.Clear();
    }

    public static class Application
    {
        public static int loadedLevel => Engine.loadedIndex;
        public static void LoadLevel(int index) => Engine.Load(index);
        public static void LoadLevel(string name) => Engine.Load(Engine.SceneIndex(name));

        public static AsyncOperation LoadLevelAsync(string name)
        {
            var op = new AsyncOperation { scene = Engine.SceneIndex(name) };
            Engine.loads.Add(op);
            return op;
        }
    }

    public class AsyncOperation
    {
        internal int scene;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation = true;
    }

    public static class RenderSettings
    {
        static bool fogOn;
        static float density;
        static Material sky;

        // Each scene starts with its own settings: no fog and no sky.
        internal static void Reset() { fogOn = false; sky = null; }
        public static bool fog { get => fogOn; set { fogOn = value; Engine.Report("fog " + (value ? "on" : "off")); } }
        public static float fogDensity { get => density; set { density = value; Engine.Report("fog density " + value); } }
        public static Material skybox { get => sky; set { sky = value; Engine.Report("sky " + value?.name); } }
    }

    public static class AudioListener
    {
        static float level = 1;
        public static float volume { get => level; set { level = value; Engine.Report("volume " + value); } }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; Engine.Report("sound " + name + " plays"); }
        public void Stop() { if (isPlaying) Engine.Report("sound " + name + " stops"); isPlaying = false; }
    }

    public class Texture : Object
    {
        public Texture(string name) { this.name = name; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Material(string name) { this.name = name; }
        public Texture GetTexture(string property) => textures.TryGetValue(property, out var t) ? t : null;

        public void SetTexture(string property, Texture texture)
        {
            textures[property] = texture;
            Engine.Report("material " + name + " " + property + " " + texture?.name);
        }
    }

    public class Renderer : Behaviour
    {
        Material[] slots = { new Material("blank") };

        public Material material
        {
            // This returns the shared slot itself, where Unity's Renderer.material hands back a
            // copy made for this renderer.
            get => slots[0];
            set { slots[0] = value; Show(); }
        }

        // A copy, as in Unity: changes count only when assigned back.
        public Material[] materials
        {
            get => (Material[])slots.Clone();
            set { slots = (Material[])value.Clone(); Show(); }
        }

        void Show() => Engine.Report(name + " materials " + string.Join(", ", slots.Select(m => m?.name)));
    }

    public class MeshRenderer : Renderer { }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetBool(string param, bool value)
        {
            if (bools.TryGetValue(param, out var old) && old == value) return;
            bools[param] = value;
            Engine.Report(name + " " + param + " " + value);
        }

        public void SetFloat(string param, float value) => floats[param] = value;
        public float GetFloat(string param) => floats.TryGetValue(param, out var v) ? v : 0;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
    }

    // A box of the given size around its object.
    public class Collider : Behaviour
    {
        public bool isTrigger;
        public Vector3 size = Vector3.one;
    }

    // Holds its own body where it was against the connected body when they were joined.
    public class ConfigurableJoint : Component
    {
        Rigidbody body;
        internal Vector3 offset;

        public Rigidbody connectedBody
        {
            get => body;
            set { body = value; if (value) offset = transform.position - value.transform.position; }
        }
    }

    // Walks straight to its destination: there is no navigation mesh.
    public class NavMeshAgent : Behaviour
    {
        Vector3? target;
        public float speed = 3.5f;
        /// <summary>
        /// The walk ignores this and goes all the way to the destination; Unity's agent stops this
        /// far short.
        /// </summary>
        public float stoppingDistance;
        public Vector3 destination { get => target ?? transform.position; set => target = value; }
        public bool hasPath => isActiveAndEnabled && target.HasValue;
        public float remainingDistance => hasPath ? Vector3.Distance(transform.position, target.Value) : 0;
    }
}
