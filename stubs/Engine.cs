// Plain stand-in for the Unity engine's player loop: scenes registered by name in build order, frames
// at a fixed step, Awake/Start/Update found by name, Invoke and physics on scaled time, coroutines,
// background scene loads and trigger boxes. The example program registers scenes and steps frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;

        /// <summary>What changed on the screen, as a line of text.</summary>
        public static event Action<string> Changed;

        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static List<GameObject> objects = new List<GameObject>();
        internal static bool building;
        internal static int loadedIndex = -1;
        static int pending = -1;
        static float time;
        static readonly List<(float due, MonoBehaviour target, string method)> invokes = new List<(float, MonoBehaviour, string)>();
        static readonly List<IEnumerator> coroutines = new List<IEnumerator>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static void AddScene(string name, Action build) => scenes.Add((name, build));
        public static string loadedScene => loadedIndex < 0 ? null : scenes[loadedIndex].name;
        internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);
        internal static void Report(string change) { if (!building) Changed?.Invoke(change); }

        internal static void Load(int index)
        {
            if (index < 0 || index >= scenes.Count) Debug.LogError("scene " + index + " is not in the build");
            else pending = index;
        }

        internal static IEnumerable<T> Components<T>() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameTime); i++) Step();
        }

        public static void Step()
        {
            var behaviours = Components<MonoBehaviour>();
            foreach (var b in behaviours.Where(b => !b.started))
                if (b.isActiveAndEnabled) { b.started = true; Call(b, "Start"); }
            foreach (var b in behaviours.Where(b => b.started))
                if (b.isActiveAndEnabled) Call(b, "Update");

            foreach (var c in coroutines.ToList())
                if (!(c.Current is AsyncOperation op && !op.isDone) && !c.MoveNext()) coroutines.Remove(c);

            // A held load climbs to 0.9 and waits there for allowSceneActivation.
            foreach (var op in loads.ToList())
            {
                op.progress = Math.Min(0.9f, op.progress + FrameTime);
                if (op.allowSceneActivation && op.progress >= 0.9f)
                {
                    op.progress = 1;
                    op.isDone = true;
                    loads.Remove(op);
                    Load(op.scene);
                }
            }

            float dt = FrameTime * Time.timeScale;
            if (dt > 0)
            {
                time += dt;
                for (int i; (i = invokes.FindIndex(v => v.due <= time)) >= 0;)
                {
                    var (_, target, method) = invokes[i];
                    invokes.RemoveAt(i);
                    Call(target, method);
                }
                Physics(dt);
            }

            if (pending >= 0) LoadNow();
        }

        static void LoadNow()
        {
            loadedIndex = pending;
            pending = -1;
            // The old scene's objects are dropped without any OnDisable or OnDestroy call, which
            // Unity makes for objects of a scene it unloads.
            objects = new List<GameObject>();
            invokes.Clear();
            coroutines.Clear();
            loads.Clear();
            touching.Clear();
            RenderSettings.Reset();
            building = true;
            scenes[loadedIndex].build();
            building = false;
            Report("scene " + loadedScene);
            foreach (var o in objects.ToList()) o.Wake();
        }

        internal static void Schedule(MonoBehaviour target, string method, float delay) =>
            invokes.Add((time + delay, target, method));

        internal static void StartRoutine(IEnumerator routine)
        {
            if (routine.MoveNext()) coroutines.Add(routine);
        }

        /// <summary>Calls a method by name, as the engine does; false when the object has none.</summary>
        internal static bool Call(MonoBehaviour target, string name, params object[] args)
        {
            var method = target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return false;
            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.GetType().Name + " in " + target.GetType().Name + "." + name + ": " + e.InnerException.Message);
            }
            return true;
        }

        static void Physics(float dt)
        {
            // Bodies move by velocity alone, with no gravity, mass or collisions, unlike Unity's
            // Rigidbody, which falls under gravity by default.
            foreach (var body in Components<Rigidbody>().Where(b => !b.isKinematic))
                body.transform.position += body.velocity * dt;
            foreach (var joint in Components<ConfigurableJoint>())
            {
                var body = joint.GetComponent<Rigidbody>();
                if (joint.connectedBody && body && !body.isKinematic)
                    body.transform.position = joint.connectedBody.transform.position + joint.offset;
            }
            foreach (var agent in Components<NavMeshAgent>().Where(a => a.hasPath))
            {
                var left = agent.destination - agent.transform.position;
                float step = agent.speed * dt;
                agent.transform.position = left.magnitude <= step ? agent.destination : agent.transform.position + left * (step / left.magnitude);
            }

            var colliders = Components<Collider>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if ((colliders[i].isTrigger || colliders[j].isTrigger) && Overlap(colliders[i], colliders[j]))
                        now.Add((colliders[i], colliders[j]));
            foreach (var pair in now) Touch(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToList()) Touch(pair, "OnTriggerExit");
            touching = now;
        }

        static bool Overlap(Collider a, Collider b)
        {
            // Boxes are centred on the objects' positions and never turn with their rotation,
            // unlike Unity's box colliders.
            Vector3 d = a.transform.position - b.transform.position, s = (a.size + b.size) * 0.5f;
            return Math.Abs(d.x) < s.x && Math.Abs(d.y) < s.y && Math.Abs(d.z) < s.z;
        }

        static void Touch((Collider a, Collider b) pair, string message)
        {
            foreach (var m in pair.a.gameObject.components.OfType<MonoBehaviour>().ToList()) Call(m, message, pair.b);
            foreach (var m in pair.b.gameObject.components.OfType<MonoBehaviour>().ToList()) Call(m, message, pair.a);
        }
    }
}
