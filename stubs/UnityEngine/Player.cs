// Stand-in for the Unity player (the engine loop that runs the scripts) and SceneManager. The host
// (the start in example/) registers scene builders, loads a scene, sets the input and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Player
    {
        internal class Timer
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
        }

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float resumeAt;
        }

        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly HashSet<string> errorsShown = new HashSet<string>();
        static int pendingScene = -1;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Timer> timers = new List<Timer>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static bool building;

        /// <summary>Keys held this frame, and those pressed down this frame.</summary>
        public static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
        /// <summary>The fingers on the screen this frame.</summary>
        public static Touch[] touches = new Touch[0];
        /// <summary>Where the scripts' logs go; the console unless the host says otherwise.</summary>
        public static Action<string> output = Console.WriteLine;

        public static void AddScene(int index, Action build) { scenes[index] = build; }

        public static GameObject[] GetRootGameObjects() { return roots.ToArray(); }

        /// <summary>
        /// Takes an object built by the host out of the scene: it is an asset to clone, never woken.
        /// </summary>
        public static void MakePrefab(GameObject go)
        {
            roots.Remove(go);
            go.asset = true;
        }

        /// <summary>
        /// Destroys the scene there is, builds scene index and wakes every active script in it.
        /// </summary>
        public static void LoadScene(int index)
        {
            pendingScene = -1;
            foreach (var root in roots.ToArray())
            {
                if (root.activeInHierarchy) Deactivate(root);
                MarkDestroyed(root);
            }
            roots.Clear();
            building = true;
            try
            {
                scenes[index]();
            }
            finally
            {
                building = false;
            }
            foreach (var root in roots.ToArray())
            {
                if (root.activeInHierarchy) Activate(root);
            }
        }

        internal static void RequestScene(int index) { pendingScene = index; }

        /// <summary>
        /// One frame: Start where due, Update, tweens, LateUpdate, trails, Invoke timers,
        /// coroutines, destroys, then a pending scene load.
        /// </summary>
        public static void Frame()
        {
            Time.time += Time.deltaTime;
            var live = Live().ToList();
            foreach (var mb in live)
            {
                if (!mb.started && Running(mb))
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
            foreach (var mb in live)
            {
                if (mb.started && Running(mb)) Call(mb, "Update");
            }
            DG.Tweening.TweenManager.Update(Time.deltaTime);
            foreach (var mb in live)
            {
                if (mb.started && Running(mb)) Call(mb, "LateUpdate");
            }
            foreach (var trail in AllTransforms().Select(t => t.GetComponent<TrailRenderer>()).Where(r => r != null))
            {
                trail.Record(trail.gameObject.activeInHierarchy);
            }
            foreach (var timer in timers.Where(t => t.due <= Time.time).OrderBy(t => t.due).ToList())
            {
                timers.Remove(timer);
                if (timer.owner) Call(timer.owner, timer.method);
            }
            // Coroutines resume here, after LateUpdate, trails and Invoke timers. In Unity, a
            // coroutine waiting on null or on WaitForSeconds resumes after Update and before
            // LateUpdate.
            foreach (var r in routines.ToList())
            {
                if (!r.owner || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (Time.time >= r.resumeAt && !Step(r)) routines.Remove(r);
            }
            while (destroyQueue.Count > 0)
            {
                var obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
            if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                LoadScene(index);
            }
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++) Frame();
        }

        /// <summary>
        /// The host app's UnitySendMessage: calls method on every script of the object found.
        /// </summary>
        public static void SendMessage(string objectName, string method, string value)
        {
            GameObject go = GameObject.Find(objectName);
            bool received = false;
            foreach (var mb in go == null ? new MonoBehaviour[0] : go.components.OfType<MonoBehaviour>().ToArray())
            {
                var withArg = mb.GetType().GetMethod(method, Flags, null, new[] { typeof(string) }, null);
                var noArg = mb.GetType().GetMethod(method, Flags, null, Type.EmptyTypes, null);
                if (withArg == null && noArg == null) continue;
                received = true;
                Guard(mb, withArg ?? noArg, withArg != null ? new object[] { value } : null);
            }
            if (!received) Error("error: SendMessage " + method + " to " + objectName + " has no receiver");
        }

        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static void Call(MonoBehaviour mb, string method)
        {
            for (Type t = mb.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var m = t.GetMethod(method, Flags | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null)
                {
                    Guard(mb, m, null);
                    return;
                }
            }
        }

        /// <summary>
        /// As in Unity, an exception in a script is logged and the loop goes on.
        /// </summary>
        static void Guard(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                var inner = e.InnerException;
                Error("error: " + inner.GetType().Name + ": " + inner.Message + " (" + mb.GetType().Name + "." + m.Name + ")");
            }
        }

        internal static void Print(string line) { output(line); }

        /// <summary>
        /// Like the console's collapse: an error already shown is not shown again.
        /// </summary>
        internal static void Error(string line)
        {
            // A repeated error line is dropped for good. Unity logs every occurrence and only
            // folds repeats in the console view when collapse is on.
            if (errorsShown.Add(line)) output(line);
        }

        static bool Running(MonoBehaviour mb) { return !mb.destroyed && mb.enabledField && mb.gameObject.activeInHierarchy; }

        static IEnumerable<MonoBehaviour> Live()
        {
            return AllTransforms().SelectMany(t => t.gameObject.components.OfType<MonoBehaviour>()).Where(mb => mb.awoken && Running(mb));
        }

        internal static IEnumerable<Transform> AllTransforms()
        {
            var stack = new Stack<Transform>(roots.Select(r => r.transform).Reverse());
            while (stack.Count > 0)
            {
                var t = stack.Pop();
                yield return t;
                for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
            }
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (Running(mb)) Call(mb, "OnEnable");
        }

        /// <summary>Awake and OnEnable down an object that has just become active.</summary>
        internal static void Activate(GameObject go)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (go.activeInHierarchy) Wake(mb);
            }
            foreach (var child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeInHierarchy) Activate(child.gameObject);
            }
        }

        /// <summary>OnDisable down an object that has just become inactive.</summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (mb.awoken && mb.enabledField) Call(mb, "OnDisable");
            }
            foreach (var child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
            }
        }

        internal static bool Step(Routine r)
        {
            bool more;
            try
            {
                more = r.body.MoveNext();
            }
            catch (Exception e)
            {
                Error("error: " + e.GetType().Name + ": " + e.Message + " (" + r.owner.GetType().Name + " coroutine)");
                return false;
            }
            // Any yielded value other than WaitForSeconds waits exactly one frame here. This
            // includes WaitForEndOfFrame and a nested coroutine, which in Unity wait for the
            // frame's end or for the nested routine to finish.
            var wait = more ? r.body.Current as WaitForSeconds : null;
            r.resumeAt = wait == null ? Time.time + Time.deltaTime : Time.time + wait.seconds;
            return more;
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            var go = obj as GameObject;
            var c = obj as Component;
            if (go != null)
            {
                if (go.activeInHierarchy) Deactivate(go);
                if (go.transform.parentField == null) roots.Remove(go);
                else go.transform.parentField.children.Remove(go.transform);
                MarkDestroyed(go);
            }
            else if (c != null)
            {
                var mb = c as MonoBehaviour;
                if (mb != null && mb.awoken && Running(mb)) Call(mb, "OnDisable");
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (mb.awoken) Call(mb, "OnDestroy");
            }
            go.destroyed = true;
            foreach (var c in go.components) c.destroyed = true;
            foreach (var child in go.transform.children) MarkDestroyed(child.gameObject);
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 1/60 s, unlike Unity, where deltaTime is the measured length of the previous
        /// frame. Run therefore turns seconds into a frame count: 1 s gives 60 frames.
        /// </summary>
        public static float deltaTime { get { return 1f / 60f; } }
        public static float time { get; internal set; }
    }

    namespace SceneManagement
    {
        public static class SceneManager
        {
            /// <summary>Loads the scene registered for index at the end of this frame.</summary>
            public static void LoadScene(int sceneBuildIndex) { Player.RequestScene(sceneBuildIndex); }
        }
    }
}
