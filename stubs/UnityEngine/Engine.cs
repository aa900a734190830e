// Stand-in for the Unity engine's player loop, the one host-side class: the host registers scenes
// and assets, starts at scene 0 and runs frames; lifecycle methods, messages, Invokes and
// coroutines run from here, and an exception thrown by one is logged and the loop goes on.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// A frame lasts a fixed 1/300 s.
    /// </summary>
    public static class Time
    {
        public static float time => Engine.frame / 300f;
    }

    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> toDestroy = new List<GameObject>();
        static readonly Dictionary<int, System.Action> scenes = new Dictionary<int, System.Action>();
        static readonly List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
        internal static int frame;
        internal static int sceneToLoad = -1;

        public static void RegisterScene(int index, System.Action build) => scenes[index] = build;

        /// <summary>
        /// A GameObject registered here is a prefab: it leaves the scene.
        /// </summary>
        public static void RegisterResource(string path, Object asset)
        {
            Resources.assets[path] = asset;
            objects.Remove(asset as GameObject);
        }

        /// <summary>
        /// Starts the program afresh at scene 0 and runs it until it waits for input.
        /// </summary>
        public static void Start()
        {
            objects.Clear();
            toDestroy.Clear();
            invokes.Clear();
            coroutines.Clear();
            frame = 0;
            sceneToLoad = 0;
            Run();
        }

        public static bool Pending => sceneToLoad >= 0 || invokes.Count > 0 || coroutines.Count > 0 || toDestroy.Count > 0;

        public static void Run()
        {
            while (Pending)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            if (sceneToLoad >= 0)
            {
                LoadScene();
            }
            var waiting = coroutines.ToList();
            List<MonoBehaviour> behaviours = Active().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started && b.gameObject.activeInHierarchy))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.started && b.gameObject.activeInHierarchy))
            {
                Send(behaviour, "Update");
            }
            foreach (var invoke in invokes.Where(i => i.due <= Time.time).ToList())
            {
                invokes.Remove(invoke);
                Send(invoke.owner, invoke.method);
            }
            foreach (var coroutine in waiting.Where(coroutines.Contains))
            {
                Step(coroutine);
            }
            toDestroy.ForEach(Remove);
            toDestroy.Clear();
            Input.Clear();
            frame++;
        }

        /// <summary>
        /// Runs an action as the engine runs a script's method: an exception is logged, not thrown.
        /// </summary>
        public static void Call(System.Action action)
        {
            try
            {
                action();
            }
            catch (System.Exception e)
            {
                Debug.Log(e is TargetInvocationException ? e.InnerException : e);
            }
        }

        internal static void Send(MonoBehaviour target, string methodName)
        {
            MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, System.Type.EmptyTypes);
            if (method != null)
            {
                Call(() => method.Invoke(target, null));
            }
        }

        internal static void Awake(GameObject gameObject)
        {
            foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                Send(behaviour, "Awake");
            }
        }

        internal static IEnumerable<GameObject> Active() => objects.Where(g => g.activeInHierarchy);

        internal static void Invoke(MonoBehaviour owner, string methodName, float time) => invokes.Add((owner, methodName, Time.time + time));

        /// <summary>
        /// Runs the coroutine to its first yield at once; each yield waits for the next frame.
        /// </summary>
        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            coroutines.Add((owner, routine));
            Step((owner, routine));
        }

        static void Step((MonoBehaviour owner, IEnumerator routine) coroutine)
        {
            bool more = false;
            Call(() => more = coroutine.routine.MoveNext());
            if (!more)
            {
                coroutines.Remove(coroutine);
            }
        }

        static void Remove(GameObject gameObject)
        {
            foreach (GameObject child in gameObject.Tree().ToList())
            {
                objects.Remove(child);
                invokes.RemoveAll(i => i.owner.gameObject == child);
                coroutines.RemoveAll(c => c.owner.gameObject == child);
            }
            gameObject.transform.parent = null;
        }

        static void LoadScene()
        {
            int index = sceneToLoad;
            sceneToLoad = -1;
            toDestroy.Concat(objects.Where(g => !g.root.kept)).ToList().ForEach(Remove);
            toDestroy.Clear();
            int first = objects.Count;
            scenes[index]();
            objects.Skip(first).ToList().ForEach(Awake);
        }
    }
}
