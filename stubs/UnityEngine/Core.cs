// Stand-in for the Unity engine's services (Time, Input, Debug, Application, Screen, PlayerPrefs,
// JsonUtility, WWW, AndroidJavaClass) and its plain components (audio, light, camera, textures):
// written from the callers in src/, not Unity's code. There is no renderer, sound or video here:
// components keep the values set on them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace UnityEngine
{
    public class Time
    {
        public static float timeScale { get; set; } = 1;
        public static float deltaTime { get { return timeScale / 60f; } }
    }

    public enum KeyCode { None, Escape, UpArrow, DownArrow, LeftArrow, RightArrow, D, M }

    public class Input
    {
        static HashSet<KeyCode> down = new HashSet<KeyCode>(), queued = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();

        /// <summary>The device tilt; the host sets it.</summary>
        public static Vector3 acceleration { get; set; }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKey(KeyCode key) { return down.Contains(key) || held.Contains(key); }

        /// <summary>The host presses a key for the next frame, and keeps it held if asked.</summary>
        public static void Press(KeyCode key, bool hold) { queued.Add(key); if (hold) held.Add(key); }
        public static void Release(KeyCode key) { held.Remove(key); }
        internal static void NextFrame() { down = queued; queued = new HashSet<KeyCode>(); }
    }

    public class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer, OSXPlayer }

    public class Application
    {
        /// <summary>Set by the host; PlayerPrefs live in a file here.</summary>
        public static string persistentDataPath { get; set; } = Path.GetFullPath("persistent");
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static int targetFrameRate { get; set; }
        public static int loadedLevel { get { return SceneManagement.SceneManager.GetActiveScene().buildIndex; } }
        public static void LoadLevel(int index) { SceneManagement.SceneManager.LoadScene(index); }
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
        public static void Quit() { PlayerPrefs.Save(); Engine.QuitRequested = true; }
    }

    public class Screen
    {
        public static int width { get; set; } = 1280;
    }

    public class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }
        static Store store;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }
        static Store Data
        {
            get
            {
                if (store == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    store = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(FilePath)) : new Store();
                }
                return store;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) { return Data.ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { Data.ints[key] = value; }
        public static float GetFloat(string key, float defaultValue = 0) { return Data.floats.TryGetValue(key, out float v) ? v : defaultValue; }
        public static void SetFloat(string key, float value) { Data.floats[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return Data.strings.TryGetValue(key, out string v) ? v : defaultValue; }
        public static void SetString(string key, string value) { Data.strings[key] = value; }
        public static void DeleteAll() { store = new Store(); loadedFrom = FilePath; }
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Data));
        }
    }

    public class JsonUtility
    {
        public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json); }
        public static string ToJson(object obj) { return JsonConvert.SerializeObject(obj); }
        public static void FromJsonOverwrite(string json, object target) { JsonConvert.PopulateObject(json, target); }
    }

    /// <summary>An HTTP GET; the process's proxy setting decides where it goes.</summary>
    public class WWW
    {
        volatile bool done;
        public string error;
        public byte[] bytes;

        public WWW(string url) { Task.Run(() => Fetch(url)); }

        async Task Fetch(string url)
        {
            try
            {
                using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) })
                using (HttpResponseMessage response = await client.GetAsync(url))
                {
                    bytes = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e) { error = e.Message; }
            finally { done = true; }
        }

        public bool isDone { get { return done; } }
        public string text { get { return Encoding.UTF8.GetString(bytes ?? new byte[0]); } }
    }

    /// <summary>The game's Java plug-in is not here, as on every platform but Android: the constructor throws.</summary>
    public class AndroidJavaClass
    {
        public AndroidJavaClass(string className) { throw new Exception("AndroidJavaClass: no Java class " + className + " on this platform"); }
        public void CallStatic(string methodName, params object[] args) { }
    }

    public class AsyncOperation { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }
        /// <summary>The last clip played over the others; there is no sound here.</summary>
        public AudioClip lastOneShot;
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip oneShot) { lastOneShot = oneShot; }
    }

    public class AudioListener
    {
        public static bool pause { get; set; }
    }

    public class Light : Behaviour { public float intensity = 1; }
    public class Camera : Behaviour { }
    public class Animator : Behaviour { }
    public class CanvasGroup : Behaviour { public float alpha = 1; }

    public class ParticleSystem : Component
    {
        public int emitted;
        public void Emit(int count) { emitted += count; }
    }

    public class Texture : Object { public int width, height; }
    public class Texture2D : Texture
    {
        public byte[] data;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public bool LoadImage(byte[] bytes) { data = bytes; return bytes != null && bytes.Length > 0; }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect }; }
    }
}
