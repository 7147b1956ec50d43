// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour). It keeps Unity's rules that the game's scripts rely on: messages by
// name, Destroy at the end of the frame, Instantiate copying serialized fields, coroutines and
// Invoke. Frames are run by Host (stubs/Host.cs); nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Object.cs: no comments meet the rule for stub files before this point.
    /// </summary>
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object other ? this == other : o == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static void Destroy(Object obj) { if (obj != null) Host.destroyQueue.Add(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component).gameObject;
            go.transform.root.gameObject.keptOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Host.objects.ToList())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is T found && !c.destroyed) return found;
            return null;
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Clone(original, parent, t => { });
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return Clone(original, parent, t => { t.position = position; t.rotation = rotation; });
        }

        // Copies the whole hierarchy, places it, then gives the copy Awake and OnEnable.
        static T Clone<T>(T original, Transform parent, Action<Transform> place) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            Host.Loading(() =>
            {
                GameObject go = CopyTree(source, parent, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
                go.name = source.name + "(Clone)";
                place(go.transform);
            });
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag };
            go.activeSelf = src.activeSelf;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.SetParent(parent, false);
            foreach (Component c in src.components.Where(c => !(c is Transform) && !c.destroyed))
                map[c] = go.Add((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (Transform child in src.transform.children.ToList())
                CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        // Unity serializes public fields and those marked [SerializeField]; other fields keep the
        // values that the new instance was built with.
        static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
        {
            // Only Object references and arrays are remapped into the copy; any other value is
            // copied as it is. A List or a plain serializable class held in a field is therefore
            // shared by the original and the clone, where Unity serializes it into a separate
            // copy. Public fields of types Unity does not serialize, such as a Dictionary, are
            // copied here too, while Unity leaves them at their initial values.
            for (Type t = src.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        f.SetValue(dst, Remap(f.GetValue(src), map));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object copy)) return copy;
            if (value is Array array)
            {
                Array result = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) result.SetValue(Remap(array.GetValue(i), map), i);
                return result;
            }
            return value;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keptOnLoad;
        bool active = true;

        public string tag = "Untagged";
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Add(new Transform());
            Host.objects.Add(this);
        }

        public bool activeSelf { get { return active; } internal set { active = value; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (value == active) return;
            var before = transform.Tree().Where(t => t.gameObject.activeInHierarchy).ToList();
            active = value;
            var after = transform.Tree().Where(t => t.gameObject.activeInHierarchy).ToList();
            foreach (Transform t in before.Except(after)) t.gameObject.Disabled();
            foreach (Transform t in after.Except(before)) t.gameObject.Enabled(false);
        }

        // Awake once, then OnEnable, for each script; onlyNew skips those already awake.
        internal void Enabled(bool onlyNew)
        {
            if (Host.loading > 0) return;
            foreach (Component c in components.ToList())
            {
                if (!(c is Behaviour b) || c.destroyed || (onlyNew && b.awoken)) continue;
                if (!b.awoken) { b.awoken = true; Host.Send(b, "Awake"); }
                if (b.enabled && activeInHierarchy) Host.Send(b, "OnEnable");
            }
        }

        internal void Disabled()
        {
            Host.coroutines.RemoveAll(c => c.owner.gameObject == this);
            foreach (Component c in components.ToList())
                if (c is Behaviour b && b.enabled && b.awoken) Host.Send(b, "OnDisable");
        }

        internal Component Add(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = (T)Add(new T());
            if (Host.loading == 0) Host.Wake();
            return c;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components)
                if (c is T found && !c.destroyed) return found;
            return null;
        }

        /// <summary>
        /// A tag that is not defined in the project matches nothing here and gives null, unlike
        /// Unity, which throws. Objects are searched in the order of Host.objects.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Host.objects.FirstOrDefault(go => go.activeInHierarchy && go.tag == tag);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        internal bool awoken, started;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (value == m_Enabled) return;
                m_Enabled = value;
                if (!awoken || !gameObject.activeInHierarchy) return;
                Host.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Unity logs an error and starts nothing when the GameObject is inactive; this stub starts
        /// the routine whatever the object's state and runs it to its first yield.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            Host.coroutines.Add(c);
            c.Step();
            return c;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)Host.Method(GetType(), methodName, 0).Invoke(this, null));
        }

        // As in Unity, a pending Invoke is not a coroutine: only destroying its script or object ends it.
        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Host.coroutines.Where(c => c.owner == this && !c.invoked).ToList()) c.Stop();
        }

        public void Invoke(string methodName, float time)
        {
            var c = new Coroutine { owner = this, routine = Delay(methodName, time), invoked = true };
            Host.coroutines.Add(c);
            c.Step();
        }

        IEnumerator Delay(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Host.Send(this, methodName);
        }
    }

    public class YieldInstruction { }

    public class WaitForEndOfFrame : YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done, endOfFrame, invoked;
        internal int frame;
        internal float resumeAt;

        internal void Stop() { done = true; Host.coroutines.Remove(this); }

        // Runs the routine to its next yield and notes when it may go on.
        internal void Step()
        {
            if (done) return;
            if (!routine.MoveNext()) { Stop(); return; }
            object wait = routine.Current;
            frame = Host.frameCount;
            endOfFrame = wait is WaitForEndOfFrame;
            if (endOfFrame && (Host.inEndOfFrame || !Host.inFrame)) frame++;
            resumeAt = wait is WaitForSeconds w ? Time.time + w.seconds : 0;
        }
    }
}
