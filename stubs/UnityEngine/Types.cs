// Stand-in for Unity's value types and static services (vectors, colours, Mathf, Time, Random,
// Debug, Application, Screen, Input, GUILayout, JsonUtility) and its attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public override string ToString()
        {
            return "(" + x + ", " + y + ")";
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public Vector3(float x, float y) : this(x, y, 0f) { }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
        public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
        public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }

        public float magnitude
        {
            get { return (float)Math.Sqrt(x * x + y * y + z * z); }
        }

        public void Normalize()
        {
            float m = magnitude;
            this = m > 1e-5f ? this * (1f / m) : zero;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }

        public static float Dot(Vector3 a, Vector3 b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }

        public static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Mathf.Clamp01(t);
            return a + (b - a) * t;
        }

        public override string ToString()
        {
            return "(" + x + ", " + y + ", " + z + ")";
        }
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            axis.Normalize();
            double half = angle * Math.PI / 360.0;
            float s = (float)Math.Sin(half);
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
        }

        public static Quaternion Euler(float x, float y, float z)
        {
            return AngleAxis(z, forward) * AngleAxis(x, new Vector3(1f, 0f, 0f)) * AngleAxis(y, Vector3.up);
        }

        static Vector3 forward { get { return Vector3.forward; } }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion r, Vector3 p)
        {
            Vector3 u = new Vector3(r.x, r.y, r.z);
            Vector3 t = Vector3.Cross(u, p) * 2f;
            return p + t * r.w + Vector3.Cross(u, t);
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public Color(float r, float g, float b) : this(r, g, b, 1f) { }

        public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }
        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }

        public override string ToString()
        {
            return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")";
        }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public static bool operator ==(Rect a, Rect b)
        {
            return a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height;
        }

        public static bool operator !=(Rect a, Rect b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Rect rect && rect == this;
        }

        public override int GetHashCode()
        {
            return (x, y, width, height).GetHashCode();
        }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;

        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Clamp01(float v) { return v < 0f ? 0f : (v > 1f ? 1f : v); }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    /// <summary>Unity's ranges: the int form leaves max out, the float form takes it in. GAME_SEED seeds it.</summary>
    public static class Random
    {
        static System.Random _random = Create();

        static System.Random Create()
        {
            string seed = Environment.GetEnvironmentVariable("GAME_SEED");
            return string.IsNullOrEmpty(seed) ? new System.Random() : new System.Random(int.Parse(seed));
        }

        public static void InitState(int seed)
        {
            // Unity uses its own generator, so a seed here repeats this stub's System.Random
            // sequence, not the values Unity gives for the same seed.
            _random = new System.Random(seed);
        }

        /// <summary>Leaves max out; with max below min, the result lies in (max, min].</summary>
        public static int Range(int min, int max)
        {
            if (max == min)
            {
                return min;
            }
            return max > min ? _random.Next(min, max) : _random.Next(max + 1, min + 1);
        }

        public static float Range(float min, float max)
        {
            return min + (float)_random.NextDouble() * (max - min);
        }
    }

    public static class Debug
    {
        /// <summary>Where the log goes; the player prints it.</summary>
        public static Action<string> Output = Console.WriteLine;

        public static void Log(object message) { Output(Convert.ToString(message)); }
        /// <summary>
        /// Unity logs warnings and errors with their own log type; here they go to the same output
        /// as plain text with a prefix.
        /// </summary>
        public static void LogWarning(object message) { Output("Warning: " + message); }
        public static void LogError(object message) { Output("Error: " + message); }
    }

    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6,
        Czech = 7, Danish = 8, Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13,
        French = 14, German = 15, Greek = 16, Hebrew = 17, Icelandic = 19, Indonesian = 20, Italian = 21,
        Japanese = 22, Korean = 23, Latvian = 24, Lithuanian = 25, Norwegian = 26, Polish = 27,
        Portuguese = 28, Romanian = 29, Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33,
        Spanish = 34, Swedish = 35, Thai = 36, Turkish = 37, Ukrainian = 38, Vietnamese = 39,
        ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42
    }

    public static class Application
    {
        /// <summary>GAME_LANGUAGE, a SystemLanguage name; English by default.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string name = Environment.GetEnvironmentVariable("GAME_LANGUAGE");
                return string.IsNullOrEmpty(name) ? SystemLanguage.English : (SystemLanguage)Enum.Parse(typeof(SystemLanguage), name);
            }
        }

        /// <summary>GAME_DATA_DIR, the device's own folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                {
                    dir = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PunchGame");
                }
                System.IO.Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static readonly List<string> OpenedUrls = new List<string>();

        /// <summary>The page opens outside the game, which pauses; the user comes back in the next frame.</summary>
        public static void OpenURL(string url)
        {
            OpenedUrls.Add(url);
            Debug.Output("OpenURL: " + url);
            Engine.ApplicationPause(true);
            Engine.ResumeNextFrame = true;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 720 by 1280 until SetResolution, unlike Unity, which reports the real window or
        /// display size.
        /// </summary>
        public static int width { get; private set; } = 720;
        public static int height { get; private set; } = 1280;
        public static int sleepTimeout;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // The fullscreen argument is ignored and the new size reads back at once, where Unity
            // applies the change after the current frame.
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();

        /// <summary>The key is down in the next frame, as after a press on the device.</summary>
        public static void Press(KeyCode key)
        {
            _down.Add(key);
        }

        internal static void Clear()
        {
            _down.Clear();
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return _down.Contains(key);
        }
    }

    public class GUILayoutOption { }

    public static class GUILayout
    {
        static readonly HashSet<string> _pressed = new HashSet<string>();

        /// <summary>The button with that text answers true once, in the next GUI step.</summary>
        public static void Press(string text)
        {
            _pressed.Add(text);
        }

        internal static void Clear()
        {
            _pressed.Clear();
        }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            return _pressed.Remove(text);
        }

        /// <summary>
        /// No layout is done here: Height returns an empty option and BeginArea and EndArea do
        /// nothing, so Button only answers presses.
        /// </summary>
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            // Newtonsoft writes public properties and public fields and skips private
            // [SerializeField] fields, unlike Unity's JsonUtility, which writes serialized fields
            // only.
            return Newtonsoft.Json.JsonConvert.SerializeObject(obj);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class PropertyAttribute : Attribute { }

    public class HeaderAttribute : PropertyAttribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}
