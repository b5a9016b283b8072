/*
 * Base fixture for every test class. The constructor resets the game's statics to launch values,
 * points HttpClient's default proxy at a loopback port with no listener, captures console output
 * and starts the host on a new temporary data folder. Dispose restores the console, resets the
 * engine and deletes that folder. Tests drive the game only through typed commands sent by Do, the
 * To… helpers chain those commands from the splash onward, and Until polls for asynchronous web
 * results. Tests run one at a time because the statics and Console.Out are shared by the whole
 * process.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game through the example host from the splash, with fresh saved data and
/// the game's statics as at launch; the proxy points at a closed loopback port unless a test
/// starts the server stand-in.</summary>
public abstract class Player : IDisposable
{
    /// <summary>
    /// A new GUID per instance gives each test its own saved-data folder, which Dispose deletes.
    /// </summary>
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    readonly StringWriter log = new StringWriter();
    /// <summary>
    /// Holds the real console writer so that Dispose can put it back after Log has captured the
    /// test's output.
    /// </summary>
    readonly TextWriter console = Console.Out;

    protected Player()
    {
        // The port was freed as soon as it was read, so game requests through the default proxy
        // find no listener; WebTests swaps in its own server.
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ClosedPort());
        // Statics keep their values across tests in one process, so each one is set back before
        // Host.Start reads it.
        GameController.CRASH_COUNT = 0;
        LevelSelector.SELECTED_LEVEL_INDEX = -1;
        VehicleSelection.SELECTED_VEHICLE_INDEX = 0;
        VehicleSelection.SELECTED_VEHICLE_ID = null;
        AmbientController.IS_NIGHT = false;
        UpdateController.NEW_VERSION_AVAILABLE = false;
        // The store controller field is private and static, so reflection is the only way to clear
        // it.
        typeof(Purchaser).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Input.acceleration = Vector3.zero;
        // Output is redirected before start-up, so whatever the host prints while starting also
        // lands in Log.
        Console.SetOut(log);
        Host.Start(dataPath);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Engine.Reset();
        // The existence check is there because the host may never have written the folder;
        // deletion is recursive.
        if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
    }

    protected static int ClosedPort()
    {
        // Port 0 lets the OS pick a free loopback port; the listener is stopped right after the
        // port number is read.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>Runs typed commands; gives back what they showed.</summary>
    protected string Do(params string[] commands)
    {
        string shown = "";
        // Outputs are concatenated in command order, so a single Do call can both act and report.
        foreach (string command in commands) shown += Host.Run(command);
        return shown;
    }

    /// <summary>Plays on, in real time, until the condition holds (a web answer has come).</summary>
    protected void Until(Func<bool> condition)
    {
        // Up to 400 rounds of 0.05 s game time plus a 10 ms real sleep, which is 20 s of game time
        // and about 4 s of real time for background web work to finish.
        for (int i = 0; i < 400 && !condition(); i++) { Do("wait 0.05"); Thread.Sleep(10); }
        // If the limit runs out while the condition is still false, this fails the test.
        Assert.True(condition());
    }

    protected string Log { get { return log.ToString(); } }
    protected string Scene { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; } }
    protected static bool Shown(string path) { return Host.Resolve(path) != null; }
    protected static string Text(string path) { return Host.Resolve(path).GetComponent<Text>().text; }
    protected static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

    /// <summary>
    /// The 1.1 s wait lets the splash give way to the main scene; the other helpers build on it.
    /// </summary>
    protected void ToMain() { Do("wait 1.1"); }
    protected void ToVehicleSelect() { Do("wait 1.1", "click Canvas/Play", "wait 0.3"); }
    protected void ToLevelSelect() { ToVehicleSelect(); Do("click Canvas/Next", "wait 0.3"); }
    protected void ToGame(string plate = "Plate1")
    {
        ToLevelSelect();
        Do("click Canvas/Plates/" + plate, "click Canvas/Play", "wait 0.3");
    }
    /// <summary>
    /// The bike is taken from the scene's GameController, so this only works once a level has
    /// loaded.
    /// </summary>
    protected Motorcycle_Controller Bike { get { return Find<GameController>().motorcycleController; } }
}
