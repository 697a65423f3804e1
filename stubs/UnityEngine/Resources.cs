// Stand-in for Unity's Resources, PlayerPrefs and SceneManager. Resources reads the Resources
// folder beside the binaries: a TextAsset from <path>.json, a GameObject from the prefab view at
// <path>.json; an audio clip or texture is a blank placeholder named by its path (missing art).
// PlayerPrefs are kept in a file in the data folder (GAME_DATA_DIR), as on the device.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Resources
    {
        public static string Root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        internal static string ViewFile(string path)
        {
            string file = Path.Combine(Root, path + ".json");
            return File.Exists(file) ? file : null;
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = ViewFile(path);
            if (systemTypeInstance == typeof(TextAsset))
            {
                return file == null ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
            }
            if (systemTypeInstance == typeof(GameObject) || (systemTypeInstance == typeof(Object) && file != null))
            {
                return file == null ? null : new GameObject(Path.GetFileName(path), true) { _viewPath = path };
            }
            if (typeof(Component).IsAssignableFrom(systemTypeInstance))
            {
                return null;
            }
            // Unity gives null when no asset lies at the path. Here any other type, or a plain
            // Object with no view file, always gets a new blank instance named by the path, so a
            // missing asset never shows as null.
            Object placeholder = (Object)Activator.CreateInstance(systemTypeInstance == typeof(Object) ? typeof(Texture2D) : systemTypeInstance);
            placeholder.name = path;
            return placeholder;
        }
    }

    public static class PlayerPrefs
    {
        static string _file;
        static Dictionary<string, object> _values = new Dictionary<string, object>();

        static Dictionary<string, object> Values
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (file != _file)
                {
                    _file = file;
                    _values = File.Exists(file)
                        ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(file))
                        : new Dictionary<string, object>();
                }
                return _values;
            }
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            // Unity keeps changes in memory until Save or quit; here every set, delete and clear
            // writes the whole file at once.
            Save();
        }

        public static void Save()
        {
            File.WriteAllText(_file, JsonConvert.SerializeObject(Values, Formatting.Indented));
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }

        public static void SetString(string key, string value) { Set(key, value); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out object value) ? Convert.ToString(value) : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out object value) ? Convert.ToInt32(value) : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Values.TryGetValue(key, out object value) ? Convert.ToSingle(value) : defaultValue;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.UI
{
    public class CanvasScaler : Behaviour
    {
        public Vector2 referenceResolution { get; set; }
    }
}

namespace UnityEngine.SceneManagement
{
    using UnityEngine.Events;

    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        public string name { get; internal set; }
        public string path { get { return "Assets/Scenes/" + name + ".unity"; } }
        /// <summary>
        /// Fixed at 0, unlike Unity, which gives the scene's index in the build settings.
        /// </summary>
        public int buildIndex { get { return 0; } }
        public bool IsValid() { return name != null; }
    }

    /// <summary>LoadScene destroys the scene's objects at the end of the frame and builds the named
    /// scene again with the builder that the player registered.</summary>
    public static class SceneManager
    {
        public static event UnityAction<Scene, Scene> activeSceneChanged;
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;

        public static int sceneCount { get { return 1; } }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Engine.ActiveScene };
        }

        public static Scene GetSceneAt(int index)
        {
            return GetActiveScene();
        }

        public static void LoadScene(string sceneName)
        {
            Engine.LoadScene(sceneName);
        }

        internal static void Loaded(string previous)
        {
            sceneUnloaded?.Invoke(new Scene { name = previous });
            sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
            activeSceneChanged?.Invoke(new Scene { name = previous }, GetActiveScene());
        }
    }
}
