// A stand-in for the Unity engine's frame loop, input, scenes and log; not Unity's own code.
// Host does the part of the program that loads the scripts: it builds scenes and steps the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
        static readonly List<Action> builders = new List<Action>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        internal static int activeScene;
        internal static int? sceneToLoad;

        public static void AddScene(Action build) => builders.Add(build);

        /// <summary>Replaces the scene's objects by what the builder of scene index makes.</summary>
        public static void Load(int index)
        {
            foreach (var o in objects.ToList()) o.Kill();
            destroys.Clear();
            coroutines.Clear();
            touching.Clear();
            activeScene = index;
            builders[index]();
        }

        /// <summary>An object that the scene builder keeps out of the scene, to be instantiated.</summary>
        public static GameObject Prefab(GameObject go)
        {
            objects.Remove(go);
            return go;
        }

        public static void Press(KeyCode key) => Input.pressed.Add(key);
        public static void Click() => Input.clicked = true;
        public static void Hold(float horizontal, float vertical) => (Input.horizontal, Input.vertical) = (horizontal, vertical);

        public static void Step(float dt)
        {
            Time.deltaTime = dt;
            Time.time += dt;
            foreach (var b in Live<MonoBehaviour>().Where(b => !b.started).ToList())
            {
                b.started = true;
                Call(b, "Start");
            }
            Triggers();
            foreach (var b in Live<MonoBehaviour>().Where(b => b.started).ToList()) Call(b, "Update");
            foreach (var c in coroutines.ToList())
            {
                if (!c.owner) coroutines.Remove(c);
                else if (!(c.routine.Current is WaitForSeconds w) || Time.time >= w.resumeAt) Advance(c.owner, c.routine);
            }
            foreach (var b in Live<MonoBehaviour>().Where(b => b.started).ToList()) Call(b, "LateUpdate");
            foreach (var d in destroys.Where(d => Time.time >= d.due).ToList())
            {
                destroys.Remove(d);
                if (d.obj) d.obj.Kill();
            }
            if (sceneToLoad is int index)
            {
                sceneToLoad = null;
                Load(index);
            }
            Input.pressed.Clear();
            Input.clicked = false;
        }

        internal static void RunCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            coroutines.Add((owner, routine));
            Advance(owner, routine);
        }

        static void Advance(MonoBehaviour owner, IEnumerator routine)
        {
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (!more) coroutines.RemoveAll(c => c.routine == routine);
            else if (routine.Current is WaitForSeconds next) next.resumeAt = Time.time + next.seconds;
        }

        /// <summary>The components of type T on the scene's active objects.</summary>
        internal static List<T> Live<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToList();

        /// <summary>Exit, then Enter and Stay, for each pair of overlapping colliders where one is a trigger.</summary>
        static void Triggers()
        {
            var colliders = Live<Collider>();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var pair = (colliders[i], colliders[j]);
                    // Any overlapping pair with a trigger gets messages here, unlike Unity, which
                    // sends trigger messages only when one of the two colliders has a Rigidbody.
                    if ((pair.Item1.isTrigger || pair.Item2.isTrigger) && !Related(pair) && pair.Item1.Overlaps(pair.Item2.transform.position, pair.Item2.radius))
                        now.Add(pair);
                }
            // A pair that became parent and child, such as an item lifted into the arms, ends without an Exit.
            foreach (var pair in touching.Where(p => !now.Contains(p) && !(p.Item1 && p.Item2 && Related(p))))
                Send(pair, "OnTriggerExit");
            foreach (var pair in now)
            {
                if (!touching.Contains(pair)) Send(pair, "OnTriggerEnter");
                Send(pair, "OnTriggerStay");
            }
            touching = now;
        }

        static bool Related((Collider a, Collider b) p) => p.a.transform.IsUnder(p.b.transform) || p.b.transform.IsUnder(p.a.transform);

        static void Send((Collider a, Collider b) p, string message)
        {
            foreach (var b in p.a.gameObject.components.OfType<MonoBehaviour>().ToList()) Call(b, message, p.b);
            foreach (var b in p.b.gameObject.components.OfType<MonoBehaviour>().ToList()) Call(b, message, p.a);
        }

        /// <summary>Calls a lifecycle method by name, private as in Unity; an exception is logged and the step goes on.</summary>
        static void Call(MonoBehaviour b, string method, Collider other = null)
        {
            if (!b) return;
            var m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return;
            try { m.Invoke(b, m.GetParameters().Length == 0 ? null : new object[] { other }); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        /// <summary>
        /// Unity logs an uncaught exception as an error with its whole stack trace, but here it
        /// goes through Debug.Log with only the first stack line.
        /// </summary>
        static void Report(Exception e) => Debug.Log(e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());
    }

    public static class Time
    {
        public static float deltaTime;
        public static float time;
    }

    /// <summary>
    /// Only these four keys exist here, unlike Unity's full KeyCode set.
    /// </summary>
    public enum KeyCode { E, P, F1, Alpha1 }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        internal static bool clicked;
        internal static float horizontal, vertical;

        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
        public static bool GetMouseButtonDown(int button) => button == 0 && clicked;
        /// <summary>
        /// Any other axis name gives 0 here, whereas Unity throws an ArgumentException for an axis
        /// that is not set up.
        /// </summary>
        public static float GetAxisRaw(string axis) => axis == "Horizontal" ? horizontal : axis == "Vertical" ? vertical : 0f;
    }

    public static class Debug
    {
        static string last;

        public static void Log(object message)
        {
            var text = message?.ToString();
            // A message equal to the previous one is not printed again, unlike Unity, which logs
            // every call.
            if (text != last) Console.WriteLine(text);
            last = text;
        }
    }

    public static class Application
    {
        public static bool hasQuit;
        /// <summary>
        /// Only a flag that the host reads is set here, whereas in a built Unity player Quit closes
        /// the application.
        /// </summary>
        public static void Quit() => hasQuit = true;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        internal float resumeAt;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static void LoadScene(int index) => Host.sceneToLoad = index;
        public static Scene GetActiveScene() => new Scene { buildIndex = Host.activeScene };
    }
}
