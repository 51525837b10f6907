// Stand-in for the Unity engine: time, scenes, resources, preferences, logging, application and settings.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get { return EngineHost.InFixedUpdate ? fixedDeltaTime : scaledDelta; } }
        public static float fixedDeltaTime = 0.02f;
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static int frameCount { get; private set; }
        static float scaledDelta;

        internal static void BeginFrame(float seconds)
        {
            unscaledDeltaTime = seconds;
            scaledDelta = seconds * timeScale;
            time += scaledDelta;
            unscaledTime += seconds;
            frameCount++;
        }
        internal static void Reset()
        {
            timeScale = 1;
            scaledDelta = unscaledDeltaTime = time = unscaledTime = 0;
            frameCount = 0;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v; return values.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { object v; return values.TryGetValue(key, out v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
        /// <summary>
        /// Preferences live only in memory and Save writes nothing, so nothing outlives the
        /// process, unlike Unity's PlayerPrefs, which persist on the device.
        /// </summary>
        public static void Save() { }
    }

    public enum SystemLanguage { English = 10, Portuguese = 28, Spanish = 34, Unknown = 42 }
    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
                // Any UI language other than Portuguese or Spanish reads as English, never Unknown
                // or any other language that Unity could report.
                return lang == "pt" ? SystemLanguage.Portuguese : lang == "es" ? SystemLanguage.Spanish : SystemLanguage.English;
            }
        }
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        /// <summary>
        /// Always Android, whatever machine runs it.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static void OpenURL(string url)
        {
            // No browser opens; the URL is only recorded in EngineHost.OpenedUrls and printed.
            EngineHost.OpenedUrls.Add(url);
            Console.WriteLine("OpenURL " + url);
        }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }
    public static class Screen { public static int sleepTimeout = SleepTimeout.SystemSetting; }

    public static class QualitySettings
    {
        static int level = 3;
        /// <summary>
        /// Only the index is kept; the second argument is ignored and no settings change.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
        public static int GetQualityLevel() { return level; }
    }

    public class TextAsset : Object
    {
        readonly string content;
        public TextAsset(string text) { content = text; }
        public string text { get { return content; } }
    }

    public static class Resources
    {
        public static Object Load(string path) { return EngineHost.LoadResource(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)EngineHost.LoadResource(path, typeof(T)); }
        /// <summary>
        /// Frees nothing and hands back an operation that is already finished.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { progress = 1, isDone = true }; }
    }

    public struct LayerMask
    {
        static Dictionary<string, int> layers;
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

        /// <summary>Unity's built-in layers, then the user layers of ProjectSettings/TagManager.txt ("index name" lines).</summary>
        public static int NameToLayer(string layerName)
        {
            if (layers == null)
            {
                layers = new Dictionary<string, int> { { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 } };
                string file = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.txt");
                if (File.Exists(file))
                    foreach (string line in File.ReadAllLines(file))
                    {
                        string[] parts = line.Trim().Split(new[] { ' ' }, 2);
                        if (parts.Length == 2) layers[parts[1]] = int.Parse(parts[0]);
                    }
            }
            int layer;
            return layers.TryGetValue(layerName, out layer) ? layer : -1;
        }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public static class GUI
    {
        /// <summary>Set by the host: the text of the button the player presses at the next OnGUI; none by default.</summary>
        public static string pressedButton;
        public static bool Button(Rect position, string text)
        {
            if (pressedButton != text) return false;
            pressedButton = null;
            return true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { EngineHost.RequestScene(sceneName); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return EngineHost.RequestSceneAsync(sceneName); }
        public static Scene GetActiveScene() { return new Scene { name = EngineHost.activeScene }; }
    }
}
