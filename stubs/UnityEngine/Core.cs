// Stand-in for the Unity engine (values and static services: Vector3, Color, Time, Random, Mathf,
// Debug, Application, SystemInfo, PlayerPrefs, LayerMask, SceneManager), written for this project;
// not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Plain value types and static services with a few members each; where Unity asks the device,
    /// these read environment variables, network interfaces, /etc/machine-id or a JSON file
    /// instead.
    /// </summary>
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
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

        public static float Distance(Vector3 a, Vector3 b)
        {
            float dx = a.x - b.x, dy = a.y - b.y, dz = a.z - b.z;
            return (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public static Vector3 operator *(float d, Vector3 a)
        {
            return a * d;
        }

        public override string ToString()
        {
            return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z);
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
    }

    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask m;
            m.value = intVal;
            return m;
        }

        // Unity's built-in layers; -1 for any other name.
        public static int NameToLayer(string layerName)
        {
            switch (layerName)
            {
                case "Default": return 0;
                case "TransparentFX": return 1;
                case "Ignore Raycast": return 2;
                case "Water": return 4;
                case "UI": return 5;
                default: return -1;
            }
        }
    }

    public static class Time
    {
        // Set by EngineHost.Step: the last frame's length, and the time at the start of this frame.
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Random
    {
        private static int s_seed = Environment.TickCount;
        private static System.Random s_random = new System.Random(s_seed);

        /// <summary>
        /// Setting seed makes a new System.Random, so a given seed gives a different sequence than
        /// in Unity, whose generator is not System.Random.
        /// </summary>
        public static int seed
        {
            get { return s_seed; }
            set
            {
                s_seed = value;
                s_random = new System.Random(value);
            }
        }

        // In [0, 1], both ends included.
        public static float value
        {
            get { return (float)(s_random.Next(0, (1 << 24) + 1) / (double)(1 << 24)); }
        }
    }

    public static class Mathf
    {
        public static float Pow(float f, float p)
        {
            return (float)Math.Pow(f, p);
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Writes to standard output, and LogError to standard error, rather than to Unity's
        /// console and log file.
        /// </summary>
        public static void Log(object message)
        {
            Console.Out.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        /// <summary>
        /// Fixed at false, as in a built player; in the Unity editor it is true.
        /// </summary>
        public static bool isEditor
        {
            get { return false; }
        }

        // GAME_DATA_PATH if set, else ~/.flyers; made when first asked for.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".flyers");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        // Reachable when a network interface other than loopback is up.
        public static NetworkReachability internetReachability
        {
            get
            {
                foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (ni.OperationalStatus == OperationalStatus.Up && ni.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                        return NetworkReachability.ReachableViaLocalAreaNetwork;
                }
                return NetworkReachability.NotReachable;
            }
        }
    }

    public static class SystemInfo
    {
        private static string s_id;

        // SHA-1 of /etc/machine-id (of the machine name where there is none), as 40 hex characters.
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (s_id == null)
                {
                    string source = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
                    s_id = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(source))).ToLowerInvariant();
                }
                return s_id;
            }
        }
    }

    // Kept as JSON in playerprefs.json under persistentDataPath, written on each change.
    public static class PlayerPrefs
    {
        private static string s_file;
        private static Dictionary<string, int> s_ints;

        static Dictionary<string, int> Ints()
        {
            string file = Path.Combine(Application.persistentDataPath, "playerprefs.json");
            if (s_ints == null || s_file != file)
            {
                s_file = file;
                s_ints = File.Exists(file)
                    ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(file))
                    : new Dictionary<string, int>();
            }
            return s_ints;
        }

        public static int GetInt(string key, int defaultValue)
        {
            int v;
            return Ints().TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Ints()[key] = value;
            Save();
        }

        public static void Save()
        {
            Dictionary<string, int> ints = Ints();
            File.WriteAllText(s_file, JsonSerializer.Serialize(ints));
        }

        internal static void Forget()
        {
            s_ints = null;
            s_file = null;
        }
    }

    public class AsyncOperation
    {
        internal int m_frame;

        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    // Scenes are not written: a load only does what a single-mode load does to the objects, on the
    // next frame (EngineHost.Step): the root objects not marked DontDestroyOnLoad go.
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation();
            EngineHost.QueueSceneLoad(op);
            return op;
        }
    }
}
