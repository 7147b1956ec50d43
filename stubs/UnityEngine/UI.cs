// Stand-in for Unity's UI (UnityEngine.UI), events (UnityEngine.Events) and scene loading
// (UnityEngine.SceneManagement), with the members the game's scripts call. CrossFadeAlpha fades over
// game time; a load runs at the start of the next frame (see Host) in the build order of
// ProjectSettings/EditorBuildSettings.asset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    public class CanvasRenderer
    {
        float from = 1, to = 1, start, duration;

        public float GetAlpha()
        {
            return duration <= 0 ? to : Mathf.Lerp(from, to, (Time.time - start) / duration);
        }

        internal void Fade(float alpha, float seconds)
        {
            from = GetAlpha();
            to = alpha;
            start = Time.time;
            duration = seconds;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke() { foreach (UnityAction call in listeners.ToList()) call(); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public readonly CanvasRenderer canvasRenderer = new CanvasRenderer();
        public bool raycastTarget = true;

        /// <summary>
        /// ignoreTimeScale is not used, so the fade always follows Time.time; Unity runs it on
        /// unscaled time when the argument is true.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { canvasRenderer.Fade(alpha, duration); }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float alphaHitTestMinimumThreshold;
    }

    public class Text : Graphic { }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public readonly UnityEvent onClick = new UnityEvent();
        /// <summary>
        /// Unity's Button.image is its targetGraphic cast to Image; here it is whatever Image sits
        /// on the same object.
        /// </summary>
        public Image image { get { return GetComponent<Image>(); } }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        internal static Scene active;
        internal static string pending;
        static List<string> buildOrder;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        internal static List<string> BuildOrder
        {
            get
            {
                if (buildOrder == null)
                {
                    string file = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "EditorBuildSettings.asset");
                    buildOrder = File.ReadAllLines(file).Select(l => l.Trim()).Where(l => l.StartsWith("path:"))
                        .Select(l => Path.GetFileNameWithoutExtension(l.Substring(5).Trim())).ToList();
                }
                return buildOrder;
            }
        }

        public static Scene GetActiveScene() { return active; }
        public static void LoadScene(string sceneName) { pending = sceneName; }
        public static void LoadScene(int sceneBuildIndex) { pending = BuildOrder[sceneBuildIndex]; }

        internal static void Loaded(string sceneName)
        {
            active = new Scene { name = sceneName, buildIndex = BuildOrder.IndexOf(sceneName) };
            if (sceneLoaded != null) sceneLoaded(active, LoadSceneMode.Single);
        }

        internal static void Reset() { sceneLoaded = null; pending = null; }
    }
}
