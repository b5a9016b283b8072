// The start: plays Unity's part for the game's scripts. Registers the build list and the scene
// builders, runs frames at real time and takes typed commands from standard input.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Example
{
    public static class Host
    {
        /// <summary>False in tests: frames then run as fast as they can.</summary>
        public static bool RealTime;

        /// <summary>
        /// Main wires stdin to the game loop. A background thread only reads lines into a queue.
        /// The main thread runs every queued command, then one frame, and repeats until
        /// Engine.QuitRequested is set.
        /// </summary>
        public static void Main(string[] args)
        {
            // Set before any frames run, so the interactive loop paces frames to the clock. Tests
            // that call Start directly leave it false.
            RealTime = true;
            Start(args.Length > 0 ? args[0] : "persistent");
            // The reader thread adds lines while the main thread takes them. TryTake never blocks,
            // so frames keep running while no input arrives.
            BlockingCollection<string> lines = new BlockingCollection<string>();
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null) lines.Add(line);
                // ReadLine returns null at the end of input, so a piped script of commands always
                // ends with a queued quit.
                lines.Add("quit");
            }) { IsBackground = true }.Start();
            while (!Engine.QuitRequested)
            {
                // Every queued command runs before the next frame. QuitRequested is checked again
                // before each one, so the commands after a quitting one are not run.
                while (!Engine.QuitRequested && lines.TryTake(out string line))
                {
                    // Only ArgumentException and FormatException are caught. These come from Key's
                    // Enum.Parse and the float.Parse in tilt and wait. For example, "wait x"
                    // prints "cannot wait x: …" and the loop goes on. Any other exception leaves
                    // Main.
                    try { Console.Write(Run(line)); }
                    catch (Exception e) when (e is ArgumentException || e is FormatException) { Console.WriteLine("cannot " + line + ": " + e.Message); }
                }
                // 1/60 of a second times 60 rounds to exactly one frame per pass.
                Frames(1 / 60f);
            }
            // Preferences are written once, after the loop has ended.
            PlayerPrefs.Save();
        }

        /// <summary>Starts the game from the splash scene, with its saved data in the given folder.</summary>
        public static void Start(string persistentPath)
        {
            // The engine is reset before it is configured, so Start can be called again with a
            // fresh state.
            Engine.Reset();
            // A relative folder is made absolute against the current directory. For example, the
            // default "persistent" becomes a folder under the working directory.
            Application.persistentDataPath = Path.GetFullPath(persistentPath);
            // The build list and the builder must be set before LoadScene(0). Index 0 of
            // Scenes.BuildList is "splash".
            Engine.BuildList = Scenes.BuildList;
            Engine.SceneBuilder = Scenes.Build;
            SceneManager.LoadScene(0);
            // One frame runs straight away, so the splash scene's scripts have started before the
            // first command arrives.
            Engine.Frame();
        }

        public static void Frames(float seconds)
        {
            // The frame count is seconds × 60, rounded, with a minimum of 1. For example, 0.5
            // gives 30 frames, 0.001 rounds 0.06 down to 0 and becomes 1, and a negative value
            // gives 1. The loop stops early once a quit is requested.
            for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds * 60)) && !Engine.QuitRequested; i++)
            {
                Engine.Frame();
                // Integer division gives 16 ms, so 60 frames take a little over 0.96 s of sleep
                // plus their own work.
                if (RealTime) Thread.Sleep(1000 / 60);
            }
        }

        /// <summary>Runs one typed command and gives back what it prints.</summary>
        public static string Run(string line)
        {
            // The line is trimmed, then split at the first space only, so everything after the
            // command word stays one argument. For example, "click Canvas/Play" gives ["click",
            // "Canvas/Play"], and an empty line gives [""], which the "" case below answers with
            // nothing.
            string[] words = line.Trim().Split(new[] { ' ' }, 2);
            string arg = words.Length > 1 ? words[1].Trim() : "";
            GameObject target;
            switch (words[0])
            {
                case "click":
                    target = Resolve(arg);
                    // Resolve returns null both for a missing path and for an object that is
                    // inactive in the hierarchy.
                    if (target == null) return "not shown: " + arg + "\n";
                    Button button = target.GetComponent<Button>();
                    Toggle toggle = target.GetComponent<Toggle>();
                    // A button must be both enabled and interactable to fire. A toggle only needs
                    // to be interactable.
                    if (button != null && button.enabled && button.interactable) button.onClick.Invoke();
                    else if (toggle != null && toggle.interactable) toggle.isOn = toggle.group != null || !toggle.isOn;
                    else return "not clickable: " + arg + "\n";
                    return "";
                case "down":
                case "up":
                    target = Resolve(arg);
                    // The target is null-checked first. Both a missing object and one without an
                    // EventTrigger report "not shown".
                    EventTrigger trigger = target == null ? null : target.GetComponent<EventTrigger>();
                    if (trigger == null) return "not shown: " + arg + "\n";
                    (words[0] == "down" ? trigger.onPointerDown : trigger.onPointerUp).Invoke();
                    return "";
                case "key":
                case "hold":
                    // Key names are parsed ignoring case. An unknown name throws
                    // ArgumentException, which Main reports.
                    Input.Press(Key(arg), words[0] == "hold");
                    return "";
                case "release":
                    Input.Release(Key(arg));
                    return "";
                case "tilt":
                    // Only the x component of the acceleration is set. The invariant culture makes
                    // "0.5" parse with a dot in every locale.
                    Input.acceleration = new Vector3(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture), 0, 0);
                    return "";
                case "wait":
                    // The frames run inside the command, so commands queued behind a wait run only
                    // after it finishes.
                    Frames(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
                    return "";
                case "focus":
                    Engine.Broadcast("OnApplicationFocus", true);
                    return "";
                case "load":
                    // A number loads by build index, for example "load 4" loads "game". Anything
                    // else loads by name, for example "load level3", which is not in the build
                    // list.
                    if (int.TryParse(arg, out int index)) SceneManager.LoadScene(index); else SceneManager.LoadScene(arg);
                    return "";
                case "show":
                    return Show();
                case "quit":
                    Application.Quit();
                    return "";
                case "":
                    return "";
                default:
                    // Any unknown command word returns this usage text instead of throwing.
                    return "commands: click PATH, down PATH, up PATH, key KEY, hold KEY, release KEY, tilt X, wait SECONDS, focus, load SCENE, show, quit\n";
            }
        }

        /// <summary>
        /// Parsing ignores case; an unknown name throws ArgumentException.
        /// </summary>
        static KeyCode Key(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name, true); }

        /// <summary>An active object at a hierarchy path that starts at a root.</summary>
        public static GameObject Resolve(string path)
        {
            // The first segment names a root object and the rest is a path below it. For example,
            // "Canvas/ShopPanel/Dialog/Close" looks up root "Canvas" and then
            // Find("ShopPanel/Dialog/Close").
            string[] parts = path.Split(new[] { '/' }, 2);
            // Several roots can share a name, as with the Canvas objects. The first one that
            // FindObjectsOfType lists wins.
            Transform root = Object.FindObjectsOfType<Transform>().FirstOrDefault(t => t.parent == null && t.name == parts[0]);
            // A path without a slash resolves to the root itself.
            Transform found = root == null || parts.Length == 1 ? root : root.Find(parts[1]);
            // Objects under an inactive panel do not resolve, so clicks on a hidden dialog report
            // "not shown".
            return found != null && found.gameObject.activeInHierarchy ? found.gameObject : null;
        }

        /// <summary>
        /// This builds the same root-first, slash-separated path that Resolve takes, so a path
        /// printed by show can be given to click.
        /// </summary>
        static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

        /// <summary>The scene's name, every shown text, toggle, slider, bar, ad and panel.</summary>
        public static string Show()
        {
            StringBuilder shown = new StringBuilder("scene: " + SceneManager.GetActiveScene().name + "\n");
            foreach (Transform t in Object.FindObjectsOfType<Transform>())
            {
                string what = null;
                // Only the first matching kind in this chain is reported. Text objects named
                // "Text" are skipped because they are button captions, which the button bracket
                // below prints instead.
                if (t.GetComponent<Text>() is Text text && t.name != "Text") what = ": \"" + text.text + "\"";
                else if (t.GetComponent<Toggle>() is Toggle toggle) what = toggle.isOn ? " [x]" : " [ ]";
                else if (t.GetComponent<Slider>() is Slider slider) what = " = " + slider.value.ToString("0.00");
                else if (t.GetComponent<Scrollbar>() is Scrollbar bar) what = " = " + bar.size.ToString("0.00");
                else if (t.GetComponent<UnityEngine.Video.VideoPlayer>() is UnityEngine.Video.VideoPlayer video) what = video.isPlaying ? " (video " + video.url + ")" : null;
                else if (t.GetComponent<Image>() is Image image && image.sprite != null) what = " (image " + image.sprite.texture.data.Length + " bytes)";
                else if (t.GetComponent<Image>() is Image star && t.name.StartsWith("Star")) what = star.color.b < 0.5f ? " (gold)" : " (gray)";
                else if (Scenes.Marked(t.name)) what = " (shown)";
                // For a button, the caption from its child "Text" is added, or "button" if there
                // is none. ", off" is added when the button is disabled or not interactable. If
                // what was null, concatenation treats it as empty, so the line begins with " [".
                if (t.GetComponent<Button>() is Button b)
                    what += " [" + (t.Find("Text") is Transform caption ? caption.GetComponent<Text>().text : "button") + (b.interactable && b.enabled ? "]" : ", off]");
                // Objects with nothing to report are left out of the listing.
                if (what != null) shown.Append(PathOf(t)).Append(what).Append('\n');
            }
            return shown.ToString();
        }
    }
}
