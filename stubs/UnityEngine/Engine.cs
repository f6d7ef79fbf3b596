// Stand-in for the Unity engine: MonoBehaviour, coroutines and the frame loop that the host steps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class MonoBehaviour : Component
    {
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal bool awoken;
        internal bool started;

        /// <summary>
        /// Unity refuses to start a coroutine on an inactive GameObject; this stub starts it
        /// whether or not the owner is active.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine(this, routine);
            Engine.coroutines.Add(c);
            c.Run();
            return c;
        }

        internal bool Alive => !destroyed && gameObject.activeInHierarchy;

        internal void Enable()
        {
            if (!awoken)
            {
                awoken = true;
                Send("Awake");
            }
            Send("OnEnable");
        }

        internal static MethodInfo Message(Type type, string name)
        {
            if (!messages.TryGetValue((type, name), out MethodInfo method))
            {
                method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                messages[(type, name)] = method;
            }
            return method;
        }

        /// <summary>
        /// Calls the engine message of that name when the script has one.
        /// </summary>
        internal void Send(string name, params object[] args)
        {
            MethodInfo method = Message(GetType(), name);
            try
            {
                method?.Invoke(this, args.Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Throw(e.InnerException);
            }
        }

        internal override Component CloneTo(GameObject go)
        {
            MonoBehaviour m = (MonoBehaviour)base.CloneTo(go);
            m.awoken = false;
            m.started = false;
            return m;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// A running coroutine: a stack of nested IEnumerators and what it waits for.
    /// </summary>
    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal bool done;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private Coroutine waitFor;
        private float resumeAt;
        private int ranFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Ready => waitFor != null ? waitFor.done : ranFrame < Engine.frame && Time.time >= resumeAt;

        /// <summary>
        /// Runs up to the next yield that has to wait.
        /// </summary>
        internal void Run()
        {
            ranFrame = Engine.frame;
            waitFor = null;
            resumeAt = 0;
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more = top.MoveNext();
                if (done)
                {
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    done = stack.Count == 0;
                    continue;
                }
                switch (top.Current)
                {
                    case IEnumerator nested:
                        stack.Push(nested);
                        continue;
                    case Coroutine other:
                        if (other.done)
                        {
                            continue;
                        }
                        waitFor = other;
                        return;
                    case WaitForSeconds wait:
                        resumeAt = Time.time + wait.seconds;
                        return;
                    default:
                        return;
                }
            }
        }
    }

    /// <summary>
    /// The frame loop. The host builds scenes, then steps frames: new objects wake (Awake, OnEnable),
    /// Start, Update, coroutines, trigger enters, then destroys and a scene load at the end.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
        internal static string sceneToLoad;
        internal static int frame;
        private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>
        /// Empties the world and sets the clock, the keys and the random seed back, for a new run.
        /// </summary>
        public static void Reset()
        {
            objects.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            touching.Clear();
            sceneToLoad = null;
            frame = 0;
            Input.held.Clear();
            AudioSource.played.Clear();
            // Unity seeds Random differently at each startup; here the seed is fixed at 0, so
            // every run draws the same numbers.
            Random.InitState(0);
        }

        /// <summary>
        /// Trigger enters come after Update and the coroutines here, while Unity runs its 2D
        /// physics and OnTriggerEnter2D in the fixed step before Update.
        /// </summary>
        public static void Step()
        {
            frame++;
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.live)
                {
                    go.Wake();
                }
            }
            foreach (MonoBehaviour m in Behaviours())
            {
                if (m.awoken && !m.started && m.Alive)
                {
                    m.started = true;
                    m.Send("Start");
                }
            }
            foreach (MonoBehaviour m in Behaviours())
            {
                if (m.started && m.Alive)
                {
                    m.Send("Update");
                }
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && c.Ready)
                {
                    c.Run();
                }
            }
            coroutines.RemoveAll(c => c.done);
            Triggers();
            EndOfFrame();
        }

        public static void Step(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                Step();
            }
        }

        private static MonoBehaviour[] Behaviours()
        {
            return objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<MonoBehaviour>()).ToArray();
        }

        internal static void StopDeadCoroutines()
        {
            foreach (Coroutine c in coroutines)
            {
                if (!c.owner.Alive)
                {
                    c.done = true;
                }
            }
        }

        /// <summary>
        /// Each pair of active colliders whose boxes begin to overlap gets OnTriggerEnter2D, both ways.
        /// </summary>
        private static void Triggers()
        {
            // Unlike Unity, neither object needs a Rigidbody2D, and the box is the RectTransform's
            // sizeDelta rather than a collider size of its own.
            Collider2D[] colliders = Object.FindObjectsOfType<Collider2D>();
            bool[] receives = colliders.Select(c => c.gameObject.components.Any(m => m is MonoBehaviour && MonoBehaviour.Message(m.GetType(), "OnTriggerEnter2D") != null)).ToArray();
            List<(Collider2D, Collider2D)> now = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    if ((receives[i] || receives[j]) && Overlap(colliders[i], colliders[j]))
                    {
                        now.Add((colliders[i], colliders[j]));
                    }
                }
            }
            // In object order, so that a run repeats.
            foreach ((Collider2D a, Collider2D b) in now)
            {
                if (!touching.Contains((a, b)))
                {
                    Enter(a, b);
                    Enter(b, a);
                }
            }
            touching = now.ToHashSet();
        }

        private static bool Overlap(Collider2D a, Collider2D b)
        {
            Vector3 p = a.transform.position;
            Vector3 q = b.transform.position;
            Vector2 s = ((RectTransform)a.transform).sizeDelta;
            Vector2 t = ((RectTransform)b.transform).sizeDelta;
            return Mathf.Abs(p.x - q.x) * 2 < s.x + t.x && Mathf.Abs(p.y - q.y) * 2 < s.y + t.y;
        }

        private static void Enter(Collider2D self, Collider2D other)
        {
            foreach (MonoBehaviour m in self.gameObject.components.OfType<MonoBehaviour>().ToArray())
            {
                if (m.Alive && other.gameObject.activeInHierarchy)
                {
                    m.Send("OnTriggerEnter2D", other);
                }
            }
        }

        private static void EndOfFrame()
        {
            foreach (GameObject go in destroyQueue.ToArray())
            {
                Remove(go);
            }
            destroyQueue.Clear();
            if (sceneToLoad != null)
            {
                string name = sceneToLoad;
                sceneToLoad = null;
                foreach (GameObject go in objects.ToArray())
                {
                    if (!go.Root().keepOnLoad)
                    {
                        Remove(go);
                    }
                }
                SceneManager.Build(name);
            }
        }

        internal static void Remove(GameObject root)
        {
            foreach (GameObject go in root.Subtree())
            {
                go.destroyed = true;
                objects.Remove(go);
            }
            root.transform.parent = null;
            StopDeadCoroutines();
        }
    }
}
