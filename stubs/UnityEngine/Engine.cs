// Stand-in for the Unity engine (not Unity's code): time, coroutines, input, the log, scenes, and the
// engine's loop that a host drives frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame
    {
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Input
    {
        internal static bool pressed;

        /// <summary>
        /// Only button 0 can report a press here, set by Engine.Click for one frame; Unity reads
        /// the real mouse for any button index.
        /// </summary>
        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && pressed;
        }
    }

    public static class Application
    {
        /// <summary>
        /// The running app's identifier, set by the host.
        /// </summary>
        public static string identifier { get; set; } = "";

        /// <summary>
        /// Only logs the address; Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL " + url);
        }
    }

    /// <summary>
    /// The host's side of the engine: it steps frames, presses the mouse button and clears the world.
    /// </summary>
    public static class Engine
    {
        internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Routine> invokes = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
        static HashSet<(int, int)> touching = new HashSet<(int, int)>();
        static double now;
        static int frame;
        static bool click;

        class Routine
        {
            public MonoBehaviour Owner;
            public IEnumerator Body;
            public string Method;
            public double Due;
            public int Frame;
        }

        /// <summary>
        /// The mouse button goes down in the next frame.
        /// </summary>
        public static void Click()
        {
            click = true;
        }

        /// <summary>
        /// One frame: Start, Update, due Invokes and coroutines, agents, bodies, contacts, then a
        /// pending scene load.
        /// </summary>
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            now += deltaTime;
            frame++;
            Input.pressed = click;
            click = false;
            var behaviours = Active<MonoBehaviour>();
            foreach (var behaviour in behaviours.Where(b => Runs(b) && !b.startCalled))
            {
                behaviour.startCalled = true;
                Call(behaviour, "Start");
            }
            foreach (var behaviour in behaviours.Where(b => Runs(b) && b.startCalled))
            {
                Call(behaviour, "Update");
            }
            foreach (var invoke in invokes.Where(i => i.Due <= now).ToArray())
            {
                invokes.Remove(invoke);
                if (invoke.Owner)
                {
                    Call(invoke.Owner, invoke.Method);
                }
            }
            foreach (var routine in routines.Where(r => r.Frame < frame && r.Due <= now).ToArray())
            {
                Resume(routine);
            }
            foreach (var agent in Active<NavMeshAgent>().Where(a => a.enabled))
            {
                agent.Move(deltaTime);
            }
            foreach (var body in Active<Rigidbody>().Where(b => !b.isKinematic))
            {
                body.Fall(deltaTime);
            }
            Contacts();
            SceneManager.Apply();
            Input.pressed = false;
        }

        /// <summary>
        /// Destroys every object, those kept across scene loads too, and drops what was scheduled.
        /// </summary>
        public static void Clear()
        {
            Unload(true);
            routines.Clear();
            invokes.Clear();
            touching.Clear();
        }

        internal static void Unload(bool all)
        {
            foreach (var o in Objects.Where(o => o.transform.parent == null && (all || !o.kept)).ToArray())
            {
                if (!o.destroyed)
                {
                    o.Destroy();
                }
            }
        }

        static bool Runs(MonoBehaviour behaviour)
        {
            return behaviour && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        internal static T[] Active<T>()
        {
            return Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<T>()).ToArray();
        }

        internal static IEnumerable<Collider> Colliders()
        {
            return Active<Collider>().Where(c => c.enabled);
        }

        /// <summary>
        /// Calls the component's method of that name that takes no parameter, or one that the
        /// argument fits.
        /// </summary>
        internal static void Call(MonoBehaviour behaviour, string name, bool hasArg = false, object arg = null)
        {
            var key = (behaviour.GetType(), name);
            if (!methods.TryGetValue(key, out var found))
            {
                methods[key] = found = behaviour.GetType().GetMethods(Members).Where(m => m.Name == name).ToArray();
            }
            foreach (var method in found)
            {
                var parameters = method.GetParameters();
                if (parameters.Length == 0 || hasArg && parameters.Length == 1 && (arg == null ? !parameters[0].ParameterType.IsValueType : parameters[0].ParameterType.IsInstanceOfType(arg)))
                {
                    method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, parameters.Length == 0 ? null : new[] { arg }, null);
                    return;
                }
            }
        }

        internal static void Enable(MonoBehaviour behaviour)
        {
            if (!behaviour.awakeCalled)
            {
                behaviour.awakeCalled = true;
                Call(behaviour, "Awake");
            }
            if (behaviour && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
            {
                Call(behaviour, "OnEnable");
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { Owner = owner, Body = body };
            routines.Add(routine);
            Resume(routine);
        }

        static void Resume(Routine routine)
        {
            if (!routines.Contains(routine) || !routine.Owner || !routine.Owner.gameObject.activeInHierarchy || !routine.Body.MoveNext())
            {
                routines.Remove(routine);
                return;
            }
            routine.Frame = frame;
            // Only WaitForSeconds delays a routine; every other yielded value, WaitForEndOfFrame
            // included, resumes it on the next step, whereas Unity resumes WaitForEndOfFrame at
            // the end of the same frame.
            routine.Due = now + (routine.Body.Current is WaitForSeconds wait ? wait.seconds : 0);
        }

        internal static void StopDeadRoutines()
        {
            routines.RemoveAll(r => !r.Owner || !r.Owner.gameObject.activeInHierarchy);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time)
        {
            invokes.Add(new Routine { Owner = owner, Method = method, Due = now + time });
        }

        /// <summary>
        /// Pairs of enabled colliders on two active objects that start to overlap get
        /// OnTriggerEnter when either is a trigger, else OnCollisionEnter when either has a moving
        /// body; trigger pairs that part get OnTriggerExit.
        /// </summary>
        static void Contacts()
        {
            var colliders = Colliders().ToArray();
            var overlapping = new HashSet<(int, int)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || !Live(a) || !Live(b))
                    {
                        continue;
                    }
                    var pair = a.id < b.id ? (a.id, b.id) : (b.id, a.id);
                    bool was = touching.Contains(pair), trigger = a.isTrigger || b.isTrigger;
                    if (Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius)
                    {
                        overlapping.Add(pair);
                        if (!was && trigger)
                        {
                            a.gameObject.Send("OnTriggerEnter", true, b);
                            b.gameObject.Send("OnTriggerEnter", true, a);
                        }
                        else if (!was && (Moving(a) || Moving(b)))
                        {
                            a.gameObject.Send("OnCollisionEnter", true, new Collision());
                            b.gameObject.Send("OnCollisionEnter", true, new Collision());
                        }
                    }
                    else if (was && trigger)
                    {
                        a.gameObject.Send("OnTriggerExit", true, b);
                        b.gameObject.Send("OnTriggerExit", true, a);
                    }
                }
            }
            touching = overlapping;
        }

        static bool Live(Collider collider)
        {
            return collider && collider.enabled && collider.gameObject.activeInHierarchy;
        }

        static bool Moving(Collider collider)
        {
            var body = collider.GetComponent<Rigidbody>();
            return body != null && !body.isKinematic;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    /// <summary>
    /// A load takes effect at the end of the frame: every object not kept is destroyed. What the new
    /// scene holds is the host's part.
    /// </summary>
    public static class SceneManager
    {
        /// <summary>
        /// Before any load GetActiveScene returns a default Scene with a null name and index 0,
        /// where Unity returns the scene that is running.
        /// </summary>
        static Scene active;
        static Scene? pending;

        public static void LoadScene(string sceneName)
        {
            pending = new Scene { name = sceneName, buildIndex = -1 };
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            // A load by index leaves the name empty and a load by name leaves buildIndex at -1;
            // Unity fills both from the build settings.
            pending = new Scene { name = "", buildIndex = sceneBuildIndex };
        }

        public static Scene GetActiveScene()
        {
            return active;
        }

        internal static void Apply()
        {
            if (pending is Scene next)
            {
                pending = null;
                Engine.Unload(false);
                active = next;
            }
        }
    }
}
