// Stand-in for Unity's scene manager, video player and networking namespace: written from the
// callers in src/, not Unity's code. Loads take effect at the start of the next frame.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; private set; }
        public int buildIndex { get; private set; }
        public Scene(string name, int buildIndex) : this() { this.name = name; this.buildIndex = buildIndex; }
    }

    public class SceneManager
    {
        public static Scene GetActiveScene() { return Engine.activeScene; }
        public static void LoadScene(string name, LoadSceneMode mode = LoadSceneMode.Single) { Queue(name, mode); }
        public static void LoadScene(int buildIndex, LoadSceneMode mode = LoadSceneMode.Single) { Queue(buildIndex, mode); }
        public static AsyncOperation LoadSceneAsync(string name) { Queue(name, LoadSceneMode.Single); return new AsyncOperation(); }
        static void Queue(object scene, LoadSceneMode mode)
        {
            Engine.pendingLoads.Add(new System.Collections.Generic.KeyValuePair<object, LoadSceneMode>(scene, mode));
        }
    }
}

namespace UnityEngine.Video
{
    public enum VideoSource { VideoClip, Url }
    public enum VideoAudioOutputMode { None, AudioSource, Direct }

    public class VideoPlayer : Behaviour
    {
        public VideoSource source;
        public bool playOnAwake = true, waitForFirstFrame = true, isLooping;
        public VideoAudioOutputMode audioOutputMode;
        public string url;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }
}

namespace UnityEngine.Networking
{
    /// <summary>Only named in a using; nothing here calls it.</summary>
    public class UnityWebRequest { }
}
