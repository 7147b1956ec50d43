// The host's part of the Unity engine stand-in, which Unity's own API lacks: it starts a fresh
// scene, runs frames in Unity's order (scene load, Start, input and physics messages, Update,
// coroutines and Invoke, end of frame, Destroy), sets a frame's input, delivers mouse presses and
// trigger contacts, and records what Unity would hand to the device (sounds, Quit, OpenURL).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static List<Action> later = new List<Action>();
        internal static int loading, frameCount;
        internal static bool inFrame, inEndOfFrame;

        // What Unity would have handed on: clip names in the order they started, Quit, OpenURL.
        public static readonly List<string> played = new List<string>();
        public static bool quit;
        public static string openedURL;

        /// <summary>Clears the engine and builds a scene's objects as Unity loads them: every
        /// object's fields are set before any Awake.</summary>
        public static void Start(string sceneName, Action build)
        {
            foreach (GameObject go in objects.ToList()) Remove(go);
            coroutines.Clear(); destroyQueue.Clear(); later.Clear(); played.Clear();
            // PlayerPrefs are wiped on every Start, unlike Unity, where they persist between runs.
            PlayerPrefs.ints.Clear();
            SceneManager.Reset();
            Time.time = 0; frameCount = 0; quit = false; openedURL = null;
            SceneManager.active = new Scene { name = sceneName, buildIndex = SceneManager.BuildOrder.IndexOf(sceneName) };
            Loading(build);
        }

        // Objects made inside build get Awake and OnEnable only once all of them are made.
        internal static void Loading(Action build)
        {
            loading++;
            build();
            loading--;
            if (loading == 0) Wake();
        }

        /// <summary>Runs something on a later frame, as an outside SDK calls back.</summary>
        public static void Later(Action action) { later.Add(action); }

        public static void Frame() { Frame(null); }

        public static void Frames(int count) { for (int i = 0; i < count; i++) Frame(null); }

        public static void Run(float seconds)
        {
            float end = Time.time + seconds;
            while (Time.time < end - 0.0001f) Frame(null);
        }

        public static void Key(KeyCode key) { Input.keysDown.Add(key); Frame(null); }

        public static void Touch(Vector2 position, TouchPhase phase)
        {
            Input.touches.Add(new Touch { position = position, phase = phase });
            Frame(null);
        }

        public static void Press(GameObject go) { Mouse(go, go.transform.position, "OnMouseDown"); }
        public static void Drag(GameObject go, Vector3 screenPoint) { Mouse(go, screenPoint, "OnMouseDrag"); }
        public static void Release(GameObject go) { Mouse(go, Input.mousePosition, "OnMouseUp"); }

        static void Mouse(GameObject go, Vector3 screenPoint, string message)
        {
            Input.mousePosition = screenPoint;
            // The message goes to the given object whenever it is active and has an enabled
            // collider, with no hit test against the pointer, unlike Unity, which casts from the
            // mouse position.
            Frame(() => { if (go.activeInHierarchy && Collider(go) != null) SendAll(go, message); });
        }

        // Contacts of a with one object, or with several in the same physics step.
        public static void Enter(GameObject a, params GameObject[] others) { Contact(a, others, "OnTriggerEnter2D"); }
        public static void Stay(GameObject a, params GameObject[] others) { Contact(a, others, "OnTriggerStay2D"); }
        public static void Exit(GameObject a, GameObject b) { Contact(a, new[] { b }, "OnTriggerExit2D"); }

        public static void Stay(GameObject a, GameObject b, int frames) { Stay(a, new[] { b }, frames); }

        public static void Stay(GameObject a, GameObject[] others, int frames)
        {
            for (int i = 0; i < frames; i++) Stay(a, others);
        }

        static void Contact(GameObject a, GameObject[] others, string message)
        {
            Frame(() =>
            {
                foreach (GameObject b in others)
                {
                    Collider2D colA = Collider(a), colB = Collider(b);
                    // Trigger messages are sent even when neither collider has isTrigger set and
                    // neither object has a Rigidbody2D, unlike Unity, which needs both.
                    if (colA == null || colB == null || !a.activeInHierarchy || !b.activeInHierarchy) continue;
                    SendAll(a, message, colB);
                    if (!b.destroyed) SendAll(b, message, colA);
                }
            });
        }

        static Collider2D Collider(GameObject go)
        {
            return go.destroyed ? null : go.components.OfType<Collider2D>().FirstOrDefault(c => c.enabled && !c.destroyed);
        }

        static void Frame(Action physics)
        {
            inFrame = true;
            frameCount++;
            // deltaTime is fixed at 0.02 s, so 50 frames make one second of game time. In Unity it
            // follows the real frame time.
            Time.deltaTime = 0.02f;
            Time.time += Time.deltaTime;
            if (SceneManager.pending != null) Load();
            List<Action> due = later;
            later = new List<Action>();
            foreach (Action action in due) action();
            EachScript(b => { if (!b.started) { b.started = true; Send(b, "Start"); } });
            if (physics != null) physics();
            EachScript(b =>
            {
                if (!b.started) { b.started = true; Send(b, "Start"); }
                Send(b, "Update");
            });
            Resume(c => !c.endOfFrame && frameCount > c.frame && Time.time >= c.resumeAt - 0.0001f);
            inEndOfFrame = true;
            Resume(c => c.endOfFrame && frameCount >= c.frame);
            inEndOfFrame = false;
            DestroyQueued();
            Input.keysDown.Clear();
            Input.touches.Clear();
            inFrame = false;
        }

        static void EachScript(Action<MonoBehaviour> action)
        {
            foreach (GameObject go in objects.ToList())
                foreach (Component c in go.components.ToList())
                    if (c is MonoBehaviour b && b.enabled && b.awoken && !b.destroyed && go.activeInHierarchy) action(b);
        }

        static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine c in coroutines.Where(ready).ToList())
                if (!c.done && !c.owner.destroyed) c.Step();
        }

        static void Load()
        {
            string sceneName = SceneManager.pending;
            SceneManager.pending = null;
            foreach (GameObject go in objects.Where(go => go.transform.parent == null && !go.keptOnLoad).ToList()) Remove(go);
            Loading(() => SceneManager.Loaded(sceneName));
        }

        static void DestroyQueued()
        {
            foreach (Object obj in destroyQueue.ToList())
            {
                if (obj.destroyed) continue;
                if (obj is GameObject go) Remove(go);
                else if (obj is Component c)
                {
                    if (c is Behaviour b && b.enabled && b.awoken && c.gameObject.activeInHierarchy) Send(b, "OnDisable");
                    c.gameObject.components.Remove(c);
                    coroutines.RemoveAll(r => r.owner == c);
                    c.destroyed = true;
                }
            }
            destroyQueue.Clear();
        }

        static void Remove(GameObject go)
        {
            if (go.activeInHierarchy) foreach (Transform t in go.transform.Tree()) t.gameObject.Disabled();
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            foreach (Transform t in go.transform.Tree())
            {
                objects.Remove(t.gameObject);
                coroutines.RemoveAll(r => r.owner.gameObject == t.gameObject);
                t.gameObject.destroyed = true;
                foreach (Component c in t.gameObject.components) c.destroyed = true;
            }
        }

        // Awake and OnEnable for the scripts of active objects that have not had them yet.
        internal static void Wake()
        {
            foreach (GameObject go in objects.ToList())
                if (go.activeInHierarchy && !go.destroyed) go.Enabled(true);
        }

        static void SendAll(GameObject go, string message, params object[] args)
        {
            foreach (Component c in go.components.ToList()) Send(c, message, args);
        }

        internal static void Send(Component c, string message, params object[] args)
        {
            if (!(c is MonoBehaviour) || c.destroyed) return;
            MethodInfo method = Method(c.GetType(), message, args.Length);
            if (method == null) return;
            // An exception thrown inside a script message is rethrown here and ends the run. Unity
            // would log it and carry on with the following frames.
            try { method.Invoke(c, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        internal static MethodInfo Method(Type type, string name, int parameters)
        {
            for (; type != null; type = type.BaseType)
            {
                MethodInfo m = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == parameters);
                if (m != null) return m;
            }
            return null;
        }
    }
}
