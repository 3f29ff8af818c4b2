// Stand-in of the Unity engine (not Unity): time, input, the application, prefs, logging, WWW (a real
// HTTP GET) and the Android activity (answered by handlers the host registers).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float time;
        public const float fixedDeltaTime = 0.02f;
        /// <summary>
        /// deltaTime is always 0.02 s times timeScale, unlike Unity, where it is the measured
        /// length of the last frame. fixedDeltaTime is a constant here, while Unity lets it be set.
        /// </summary>
        public static float deltaTime { get { return fixedDeltaTime * timeScale; } }
        public static float unscaledDeltaTime { get { return fixedDeltaTime; } }
    }

    public enum KeyCode
    {
        None,
        Escape,
        Space,
        Return
    }

    public static class Input
    {
        internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static HashSet<KeyCode> down = new HashSet<KeyCode>();

        internal static void Advance()
        {
            down = pressed;
            pressed = new HashSet<KeyCode>();
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        Android
    }

    public static class Application
    {
        public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.LinuxPlayer;
        public static int loadedLevel { get; internal set; }
        internal static bool quitRequested;

        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadLevel(int index)
        {
            if (index < 0 || index >= Engine.scenes.Count)
            {
                Debug.LogError("Scene " + index + " couldn't be loaded: it is not in the build.");
                return;
            }
            Engine.sceneToLoad = index;
        }

        public static void LoadLevel(string name)
        {
            int index = Engine.scenes.FindIndex(s => s.name == name);
            if (index < 0)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not in the build.");
                return;
            }
            LoadLevel(index);
        }

        public static void Quit()
        {
            quitRequested = true;
        }
    }

    /// <summary>Kept in memory; the host may load them from a file and write them back.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        /// <summary>One a line: key, tab, i or s, value.</summary>
        internal static void Load(string path)
        {
            foreach (string line in System.IO.File.Exists(path) ? System.IO.File.ReadAllLines(path) : new string[0])
            {
                string[] parts = line.Split('\t');
                values[parts[0]] = parts[1] == "i" ? int.Parse(parts[2]) : (object)parts[2];
            }
        }

        internal static void Save(string path)
        {
            System.IO.File.WriteAllLines(path, values.Select(p => p.Key + "\t" + (p.Value is int ? "i" : "s") + "\t" + p.Value));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            values.Clear();
        }
    }

    public static class SystemInfo
    {
        /// <summary>Stable for this machine.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                var hash = System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + Environment.UserName));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    /// <summary>A real HTTP GET of text; error is null on success, else the failure or the status.</summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<(string text, string error)> request;

        public WWW(string url)
        {
            request = Get(url);
        }

        static async Task<(string, string)> Get(string url)
        {
            try
            {
                using (HttpResponseMessage response = await client.GetAsync(url).ConfigureAwait(false))
                {
                    string body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    return response.IsSuccessStatusCode ? (body, null) : (body, (int)response.StatusCode + " " + response.ReasonPhrase);
                }
            }
            catch (Exception e)
            {
                return ("", e.Message);
            }
        }

        /// <summary>Waits for the answer: the host's frames run faster than real time.</summary>
        internal bool Finish()
        {
            request.Wait();
            return true;
        }

        public bool isDone { get { return request.IsCompleted; } }
        public string text { get { return request.Result.text; } }
        public string error { get { return request.Result.error; } }
    }

    public class AndroidJavaObject
    {
        internal static readonly Dictionary<string, Func<object[], object>> handlers = new Dictionary<string, Func<object[], object>>();

        Func<object[], object> Handler(string methodName)
        {
            if (!handlers.TryGetValue(methodName, out Func<object[], object> handler))
            {
                // Handlers are looked up by method name alone, whatever the Java class. An unknown
                // name throws InvalidOperationException, unlike Unity, which throws
                // AndroidJavaException.
                throw new InvalidOperationException("AndroidJavaException: java.lang.NoSuchMethodError: " + methodName);
            }
            return handler;
        }

        public void Call(string methodName, params object[] args)
        {
            Handler(methodName)(args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return (T)Handler(methodName)(args);
        }
    }

    /// <summary>Only the activity: GetStatic("currentActivity") answers it.</summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }

        public T GetStatic<T>(string fieldName)
        {
            // Any field name gives a new object, unlike Unity, which reads the named static field
            // of the class.
            return (T)(object)new AndroidJavaObject();
        }
    }
}
