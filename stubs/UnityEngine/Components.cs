// Stand-in for the Unity engine (not Unity's code): the built-in components, assets, attributes and
// services that the scripts use. Nothing is drawn or heard: components keep what they are told,
// so a host can read it back.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [NonSerialized] private Dictionary<string, float> _parameters = new Dictionary<string, float>();

        public void SetBool(string name, bool value) { _parameters[name] = value ? 1f : 0f; }
        public bool GetBool(string name) { return GetFloat(name) != 0f; }
        public void SetFloat(string name, float value) { _parameters[name] = value; }
        public float GetFloat(string name) { return _parameters.TryGetValue(name, out float value) ? value : 0f; }

        // A trigger stays set until something resets it; GetBool reads it.
        public void SetTrigger(string name) { SetBool(name, true); }
        /// <summary>
        /// Here a trigger is only a bool that stays set until ResetTrigger; in Unity a trigger is
        /// also cleared when a transition consumes it.
        /// </summary>
        public void ResetTrigger(string name) { SetBool(name, false); }
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Behaviour
    {
        public Color color = Color.white;
        public int sortingLayerID;
    }

    public static class SortingLayer
    {
        private static readonly List<string> _names = new List<string> { "Default" };

        // A sorting layer named for the first time gets the next id.
        public static int NameToID(string name)
        {
            // In this stub any name becomes a layer, with its list index as its id; Unity knows
            // only the sorting layers defined in the project.
            if (!_names.Contains(name)) _names.Add(name);
            return _names.IndexOf(name);
        }

        public static string IDToName(int id) { return id >= 0 && id < _names.Count ? _names[id] : ""; }
    }

    public class AudioClip : Object { }

    public class AudioListener : Behaviour { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        [NonSerialized] private bool _playing, _paused;

        public bool isPlaying { get { return _playing && !_paused; } }
        public void Play() { _playing = true; _paused = false; }
        public void Stop() { _playing = _paused = false; }
        public void Pause() { _paused = _playing; }
        public void UnPause() { _paused = false; }
    }

    public class Camera : Behaviour { }

    public class Rigidbody : Component { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TextAreaAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }

    public static class Debug
    {
        // Written to standard error, so a host's own output stays readable.
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        /// <summary>
        /// The Draw methods do nothing here, while Unity draws these lines in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    public static class Application
    {
        // The folder comes from PERSISTENT_DATA_PATH, else a folder in the system's temp folder.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetTempPath(), "game-data");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        [Obsolete("Use SceneManager.LoadScene")]
        public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
    }

    public static class Screen
    {
        public static int width { get; internal set; }
        public static int height { get; internal set; }
        public static bool fullScreen { get; internal set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    // Kept as JSON in playerprefs.json under the persistent data path.
    public static class PlayerPrefs
    {
        private static string File { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        private static Dictionary<string, int> Load()
        {
            return System.IO.File.Exists(File)
                ? Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, int>>(System.IO.File.ReadAllText(File))
                : new Dictionary<string, int>();
        }

        public static bool HasKey(string key) { return Load().ContainsKey(key); }

        /// <summary>
        /// Only int values exist here; Unity's PlayerPrefs also keeps floats and strings.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) { return Load().TryGetValue(key, out int value) ? value : defaultValue; }

        /// <summary>
        /// Every call here rewrites the file at once, whereas Unity keeps changes in memory until
        /// PlayerPrefs.Save or the application quits.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> prefs = Load();
            prefs[key] = value;
            System.IO.File.WriteAllText(File, Newtonsoft.Json.JsonConvert.SerializeObject(prefs));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    // Records the scene asked for; there are no scene files to load.
    public static class SceneManager
    {
        internal static string _scene = "";

        public static void LoadScene(string sceneName) { _scene = sceneName; }

        public static Scene GetActiveScene() { return new Scene { name = _scene }; }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }
}

namespace UnityEngine.Rendering
{
    public class Volume : Behaviour
    {
        public float weight = 1f;
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class ShadowCaster2D : Behaviour { }
}

namespace UnityEngine.Advertisements
{
    // No ad service here: nothing is shown and nothing is rewarded.
    public static class Advertisement { }
}
