// Stand-in for the Unity engine: assets, sound, animation, UI and scene loading. Nothing is drawn
// or heard; each keeps the state that the scripts set.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Serves the assets that the host registered by path (Engine.RegisterResource).
    /// </summary>
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object => assets.GetValueOrDefault(path) as T;

        public static T[] LoadAll<T>(string path) where T : Object => assets.Where(a => a.Key.StartsWith(path + "/")).Select(a => a.Value).OfType<T>().ToArray();
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) => this.text = text;

        public string text { get; }
    }

    /// <summary>
    /// Blank: there is no renderer.
    /// </summary>
    public class Sprite : Object
    {
    }

    public class AudioSource : Component
    {
        public float volume = 1;

        public void Play()
        {
        }
    }

    /// <summary>
    /// Records the state that was played last.
    /// </summary>
    public class Animator : Component
    {
        public string state;

        public void Play(string stateName) => state = stateName;
    }

    public class HeaderAttribute : System.Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class WaitForEndOfFrame
    {
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public Color color = new Color(1, 1, 1, 1);
        public Sprite sprite;
    }

    /// <summary>
    /// The host presses it through Engine.Call(onClick).
    /// </summary>
    public class Button : Component
    {
        public System.Action onClick;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// At the next frame every object not kept by DontDestroyOnLoad goes and the scene is built.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.sceneToLoad = sceneBuildIndex;
    }
}
