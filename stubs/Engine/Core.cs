// Stand-in for UnityEngine's value types, static services (Time, Debug, Application, Input, PlayerPrefs, ...) and simple components.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y) : this(x, y, 0)
        {
        }

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        /// <summary>
        /// Compares exactly, while Unity's == also counts vectors within a tiny distance of each
        /// other as equal.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public override bool Equals(object o) { return o is Vector3 && this == (Vector3)o; }
        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }

        internal static Vector3 Scale(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        /// <summary>a divided by b; an axis that b scales to nothing gives 0.</summary>
        internal static Vector3 Unscale(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
        }

        /// <summary>
        /// Unlike Unity's Vector3.Lerp, t is not clamped to 0..1.
        /// </summary>
        internal static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return a + (b - a) * t;
        }
    }

    /// <summary>
    /// Holds Euler angles only, unlike Unity's Quaternion with x, y, z and w.
    /// </summary>
    public struct Quaternion
    {
        internal Vector3 euler;

        internal Quaternion(Vector3 euler)
        {
            this.euler = euler;
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white { get { return new Color(1, 1, 1, 1); } }
        public static Color black { get { return new Color(0, 0, 0, 1); } }
        public static Color clear { get { return new Color(0, 0, 0, 0); } }

        public static Color Lerp(Color a, Color b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
    }

    public static class Mathf
    {
        public static int Min(int a, int b) { return Math.Min(a, b); }
        public static float Min(float a, float b) { return Math.Min(a, b); }
        public static float Abs(float f) { return Math.Abs(f); }
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>An int from min up to, not including, max.</summary>
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        /// <summary>What the game logged, for the host to read; each line also goes to standard error.</summary>
        public static readonly List<string> Lines = new List<string>();

        public static void Log(object message)
        {
            string line = message == null ? "Null" : message.ToString();
            lock (Lines)
                Lines.Add(line);
            Console.Error.WriteLine(line);
        }

        public static void LogError(object message)
        {
            Log("Error: " + message);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 480 by 320, while Unity reports the real screen or window size.
        /// </summary>
        public static int width { get { return 480; } }
        public static int height { get { return 320; } }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Made from the user name in this stub, while Unity gives an id of the device.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return "stand-in-device-" + Environment.UserName; } }
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        IPhonePlayer,
        Android
    }

    public static class Application
    {
        /// <summary>Settings of the stand-in: the folder holding Resources/ and StreamingAssets/, and the save folder.</summary>
        public static string dataPath = "Assets";
        public static string persistentDataPath = "save";
        public static int targetFrameRate;
        public static bool isQuitting { get; internal set; }

        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }

        /// <summary>
        /// Always LinuxPlayer in this stub, whatever the real platform.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        /// <summary>Ends the player after calling OnApplicationQuit on every behaviour.</summary>
        public static void Quit()
        {
            if (isQuitting)
                return;
            isQuitting = true;
            foreach (GameObject go in Scene.All())
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour)
                        Scene.Call(c, "OnApplicationQuit");
        }
    }

    public enum KeyCode
    {
        C = 99
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key)
        {
            return pressed.Contains(key);
        }
    }

    /// <summary>Kept in a file under persistentDataPath, written on every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        internal static void Reset()
        {
            values = null;
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            int i = line.IndexOf('=');
                            if (i > 0)
                                values[line.Substring(0, i)] = line.Substring(i + 1);
                        }
                }
                return values;
            }
        }

        /// <summary>
        /// Writes the file on every change, while Unity keeps changes in memory until
        /// PlayerPrefs.Save or the application quits.
        /// </summary>
        static void Set(string key, string value)
        {
            Values[key] = value;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> kv in values)
                lines.Add(kv.Key + "=" + kv.Value);
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, lines);
        }

        public static string GetString(string key, string defaultValue)
        {
            string v;
            return Values.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }

        public static int GetInt(string key, int defaultValue)
        {
            string v;
            int i;
            return Values.TryGetValue(key, out v) && int.TryParse(v, out i) ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value.ToString());
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Texture : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Camera : Behaviour
    {
    }

    public class ParticleSystem : Component
    {
        public float duration = 1f;
    }

    public class GUITexture : Behaviour
    {
        public Color color = Color.white;
        public Rect pixelInset;
    }

    /// <summary>Plays only while enabled; keeps its clip and the last one-shot sound.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        internal bool played;
        internal string lastSound;

        /// <summary>What plays now: the clip while enabled, once Play was called.</summary>
        internal string Playing { get { return enabled && played && clip != null ? clip.name : null; } }

        public void Play()
        {
            if (enabled)
                played = true;
        }

        public void PlayOneShot(AudioClip sound)
        {
            if (enabled && sound != null)
                lastSound = sound.name;
        }
    }
}
