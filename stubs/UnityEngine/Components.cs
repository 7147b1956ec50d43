// Stand-in for Unity's built-in components and assets that the game's scripts call: Transform,
// 2D colliders and Rigidbody2D (no physics: triggers come from Host), SpriteRenderer, Sprite,
// Texture2D, Animator, Camera, AudioSource and AudioClip (nothing is drawn or heard), and the
// Android bridge, which reaches the C# class of the same full name in stubs/.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }
        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public Vector3 position
        {
            // World position is the parent's position plus localPosition, ignoring the parent's
            // rotation and scale, which Unity applies.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public void SetParent(Transform newParent) { SetParent(newParent, true); }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            if (worldPositionStays) { position = worldPosition; rotation = worldRotation; }
        }

        public void DetachChildren()
        {
            foreach (Transform child in children.ToList()) child.SetParent(null);
        }

        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z); }

        internal IEnumerable<Transform> Tree()
        {
            yield return this;
            foreach (Transform child in children.ToList())
                foreach (Transform t in child.Tree()) yield return t;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal virtual bool Contains(Vector2 point) { return false; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override bool Contains(Vector2 point)
        {
            Vector3 c = transform.position + (Vector3)offset, s = transform.localScale;
            return Math.Abs(point.x - c.x) <= size.x * Math.Abs(s.x) / 2 && Math.Abs(point.y - c.y) <= size.y * Math.Abs(s.y) / 2;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override bool Contains(Vector2 point)
        {
            return Vector3.Distance(point, transform.position + (Vector3)offset) <= radius * Math.Abs(transform.localScale.x);
        }
    }

    /// <summary>
    /// PolygonCollider2D has no shape here, so OverlapPoint never hits it, unlike Unity, which
    /// tests the polygon.
    /// </summary>
    public class PolygonCollider2D : Collider2D { }

    public class Rigidbody2D : Component
    {
        public bool isKinematic;

        public bool OverlapPoint(Vector2 point)
        {
            foreach (Component c in gameObject.components)
                if (c is Collider2D col && col.enabled && !col.destroyed && col.Contains(point)) return true;
            return false;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Texture2D : Object
    {
        public int width, height;
        internal byte[] data;

        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

        /// <summary>
        /// LoadImage only keeps the bytes, so width and height stay as constructed. Unity decodes
        /// the image and resizes the texture to match it.
        /// </summary>
        public bool LoadImage(byte[] bytes) { data = bytes; return true; }
    }

    public enum TextureFormat { BGRA32 }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // Rect and pivot are ignored here, unlike Unity, which cuts the sprite to rect and
            // places it by pivot.
            return new Sprite { texture = texture, name = texture.name };
        }
    }

    public class Animator : Behaviour
    {
        // The state the scripts last asked for, kept as Unity keeps it; nothing is animated.
        public string state;
        public float normalizedTime;
        public readonly HashSet<string> triggers = new HashSet<string>();

        public void Play(string stateName, int layer, float normalizedTime) { state = stateName; this.normalizedTime = normalizedTime; }
        public void SetTrigger(string name) { triggers.Add(name); }
        public void ResetTrigger(string name) { triggers.Remove(name); }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get { return Host.objects.Where(go => go.activeInHierarchy && go.tag == "MainCamera").Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
        }

        // An orthographic camera at one world unit a pixel, its screen origin at the camera's position.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return new Vector3(position.x + transform.position.x, position.y + transform.position.y, position.z);
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        bool playing;
        float startedAt;

        public bool isPlaying { get { return playing && clip != null && (loop || Time.time - startedAt < clip.length); } }

        public void Play()
        {
            playing = true;
            startedAt = Time.time;
            if (clip != null) Host.played.Add(clip.name);
        }

        public void Stop() { playing = false; }
        /// <summary>
        /// Pause here is the same as Stop and keeps no playback position. Unity keeps the position
        /// so that UnPause can resume.
        /// </summary>
        public void Pause() { playing = false; }
        public void PlayOneShot(AudioClip clip) { Host.played.Add(clip.name); }
    }

    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args) { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly Type type;

        public AndroidJavaClass(string className) : base(className)
        {
            type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).First(t => t != null);
        }

        public T GetStatic<T>(string fieldName) { return (T)type.GetField(fieldName).GetValue(null); }
        public void CallStatic(string methodName, params object[] args) { CallStatic<object>(methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return (T)type.GetMethod(methodName).Invoke(null, args); }
    }
}
