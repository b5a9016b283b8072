/*
 * Loads the app's remote configuration once per process, copies its break settings into public
 * fields and caches the banner and interstitial files on disk. Awake keeps a single persistent
 * Instance. Start sends the configuration URL with the app identifier and version. On success,
 * ProcessJson overwrites the Create defaults, and OnWebconfigurationLoaded publishes the values
 * and starts both downloads. Each download reuses a fresh cached file or fetches and saves a new
 * one, then sets its path field. The banner path raises onBannerAdLoaded, while InterstitialAd
 * only reads its path when it checks readiness.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using UnityEngine;

public class WebConfigurator : MonoBehaviour
{
    public const string WEB_CONFIGURATION_URL = "http://ixmelix.example/apps/webconfigurator/android/api_v3.php";
    public const string APP_STORE_BASE_URL = "https://play.google.com/store/apps/details?id=";
	private const string IXMELIX_ADS_480x320 = "http://ixmelix.example/apps/webconfigurator/ads_480x320/";

	/// <summary>
	/// Cached ad files older than this many days are deleted and downloaded again.
	/// </summary>
	public const int CACHE_TIME_DAYS = 5;
    public static readonly bool DEBUG = false;
    public delegate void OnBannerAdLoaded();
    public delegate void OnInterstitialAdLoaded();
    public delegate void OnUpdateAvailable();

    public static WebConfigurator Instance;

    public int menuBreak;
    public int gameEnterBreak;
    public int gameBreak;
    public int gameExitBreak;
    public int menuExitBreak;
    public string BannerStoreUrl;
    /// <summary>
    /// Local paths of the cached ads. They stay null until a download or cache hit succeeds, and
    /// the ad components treat empty as not ready.
    /// </summary>
    public string BannerImagePath;
    public string InterstitialStoreUrl;
    public string InterstitialImagePath;
    public string MoreGamesStoreUrl;
    public int currentVersion;
    public string VideoUrl;

    WebConfiguration _configuration;
    /// <summary>
    /// Set only after the JSON is parsed. It turns later Start runs into no-ops and tells a
    /// duplicate Awake whether to reload.
    /// </summary>
    bool _isLoaded;

    public static string DownloadedAdsBasePath()
    {
        // The trailing separator matters to AdFilePath: its prefix test then rejects a sibling
        // folder whose name only begins with the same text.
        return Application.persistentDataPath + "/ixmelix/";
    }

   public static event OnUpdateAvailable onUpdateAvailable;
   public static event OnBannerAdLoaded onBannerAdLoaded;
   public static event OnInterstitialAdLoaded onInterstitialAdLoaded;

    void Awake()
    {
        // A second copy destroys itself, but first restarts loading on the surviving Instance if
        // that Instance has not loaded.
        if (Instance != null && Instance != this)
        {
            if (!Instance._isLoaded)
            {
                //google play recovered process lost case
                Instance.Reload();
            }
            Destroy(gameObject);
            return;
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    public void Reload()
    {
        Log("reloading...");
        // Start is an IEnumerator, so it can run again as a coroutine. After a success, its
        // _isLoaded check makes the rerun do nothing.
        StartCoroutine(Start());
    }

    IEnumerator Start()
    {
        if (_isLoaded)
        {
            yield break;
        }

        Log("starting WebConfigurator with package " + GameSettings.identifier);
        _configuration = WebConfiguration.Create();

        // Gives "...api_v3.php?app=com.ixmelix.streetbikeracing&v=4".
        string apiUrl = new StringBuilder(WEB_CONFIGURATION_URL)
            .Append("?app=").Append(GameSettings.identifier)
            .Append("&v=").Append(GameSettings.version).ToString();

        Log("calling API: " + apiUrl);
        WWW www = new WWW(apiUrl);
        yield return www;

        // On error _isLoaded stays false, so a later Reload tries again.
        if (www.error == null)
        {
            ProcessJson(www.text);
            OnWebconfigurationLoaded();
        }
        else
        {
            Debug.LogError("WWW error: " + www.error);
            OnWebconfigurationError();
        }
    }

    void ProcessJson(string json)
    {
        Log("processing json -->" + json);
        // Invalid JSON throws here, before _isLoaded is set, and this ends the coroutine without
        // publishing any values.
        JsonUtility.FromJsonOverwrite(json, _configuration);
        _isLoaded = true;
    }

    void OnWebconfigurationLoaded()
    {
        Log("web configuration loaded");
        // NativeHandler's break methods read these copies.
        menuBreak = _configuration.menuBreak;
        gameEnterBreak = _configuration.gameEnterBreak;
        gameBreak = _configuration.gameBreak;
        gameExitBreak = _configuration.gameExitBreak;
        menuExitBreak = _configuration.menuExitBreak;
        currentVersion = _configuration.currentVersion;

        Log("comparing game version. my=" + GameSettings.version + ", current=" + _configuration.currentVersion);
        // Fires only when the server's version is above this build's.
        if (_configuration.currentVersion > GameSettings.version)
        {
            Log("update available. firing event");
            if (onUpdateAvailable != null)
            {
                onUpdateAvailable();
            }
        }


        Log("banner----------------------");
        // Both the file name and the store ID must be present. Fields missing from the JSON stay
        // null, because Create never sets them.
        if (_configuration.bannerAd != null && _configuration.bannerAdStoreId != null)
        {
            BannerStoreUrl = APP_STORE_BASE_URL + _configuration.bannerAdStoreId;
            Log("banner found: " + BannerStoreUrl);
            StartCoroutine(DownloadBanner());
        }

        Log("interstitial----------------------");
        if (_configuration.interstitialAd != null && _configuration.interstitialAdStoreId != null)
        {
            InterstitialStoreUrl = APP_STORE_BASE_URL + _configuration.interstitialAdStoreId;
            Log("interstitial found: " + InterstitialStoreUrl);
            StartCoroutine(DownloadInterstitial());
        }


        if (_configuration.moreGamesStoreId != null)
        {
            MoreGamesStoreUrl = APP_STORE_BASE_URL + _configuration.moreGamesStoreId;
            Log("moreGames: " + MoreGamesStoreUrl);
        }

        if (_configuration.videoUrl != null)
        {
            VideoUrl = _configuration.videoUrl;
            Log("video: " + VideoUrl);
        }
    }

    IEnumerator DownloadBanner()
    {
        string adUrl = IXMELIX_ADS_480x320 + _configuration.bannerAd;
        string adPath = AdFilePath(_configuration.bannerAd);
        if (adPath == null)
        {
            Debug.LogError("banner not loaded: invalid file name");
            BannerImagePath = null;
            yield break;
        }

        Log("checking if a banner already exists");
        if (IsFileCached(_configuration.bannerAd))
        {
            Log("banner exists. no need to download...");
            BannerImagePath = adPath;

            // The event also fires on a cache hit, so BannerAd shows the banner with no new
            // download.
            if (BannerImagePath != null && onBannerAdLoaded != null)
            {
                onBannerAdLoaded();
            }
            yield break;
        }

        Log("loading banner from: " + adUrl);
        WWW www = new WWW(adUrl);
        yield return www;

        if (www.error == null)
        {
            // The bytes are written unchanged. The extension of the configured name later decides
            // whether BannerAd shows an image or a video.
            var saved = SaveTextureToFile(www.bytes, adPath);

            if (saved)
            {
                BannerImagePath = adPath;
            }
            else
            {
                BannerImagePath = null;
            }

            Log("banner downloaded to: " + BannerImagePath);

            if (BannerImagePath != null && onBannerAdLoaded != null)
            {
                onBannerAdLoaded();
            }
        }
        else
        {
            Debug.LogError("banner not loaded: " + www.error);
            BannerImagePath = null;
        }
    }

    IEnumerator DownloadInterstitial()
    {
        string adUrl = IXMELIX_ADS_480x320 + _configuration.interstitialAd;
        string adPath = AdFilePath(_configuration.interstitialAd);
        if (adPath == null)
        {
            Debug.LogError("interstitial not loaded: invalid file name");
            InterstitialImagePath = null;
            yield break;
        }

        Log("checking if an interstitial already exists");
        // No event is raised here. InterstitialAd.IsReady sees the path once it is set.
        if (IsFileCached(_configuration.interstitialAd))
        {
            Log("interstitial exists. no need to download...");
            InterstitialImagePath = adPath;
            yield break;
        }

        Log("loading interstitial from: " + adUrl);
        WWW www = new WWW(adUrl);
        yield return www;

        if (www.error == null)
        {
            var saved = SaveTextureToFile(www.bytes, adPath);

            if (saved)
            {
                InterstitialImagePath = adPath;
            }
            else
            {
                InterstitialImagePath = null;
            }

            Log("interstitial downloaded to: " + InterstitialImagePath);
        }
        else
        {
            Debug.LogError("interstitial not loaded: " + www.error);
            InterstitialImagePath = null;
        }
    }

    /// <summary>
    /// filename is the full path from AdFilePath. Any I/O error is logged and returned as false,
    /// and the caller then clears its path.
    /// </summary>
    bool SaveTextureToFile(byte[] wwwBytes, string filename)
    {
        try
        {
            Log("saving file: " + filename);
            string path = Application.persistentDataPath + "/ixmelix";

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            System.IO.File.WriteAllBytes(filename, wwwBytes);
            return true;
        }
        catch (Exception e)
        {
            Debug.LogError("error while saving file: " + e.Message);
            return false;
        }
    }

    /// <summary>
    /// Returns the full path of filename inside the cache folder, or null when the name resolves
    /// elsewhere or cannot be parsed. For example, a name containing "../" resolves above the
    /// folder, fails the prefix test and gives null.
    /// </summary>
    static string AdFilePath(string filename)
    {
        try
        {
            string basePath = Path.GetFullPath(DownloadedAdsBasePath());
            string fullPath = Path.GetFullPath(Path.Combine(basePath, filename));
            return fullPath.StartsWith(basePath, StringComparison.Ordinal) ? fullPath : null;
        }
        catch (Exception)
        {
            return null;
        }
    }

    bool IsFileCached(string filename)
    {
        string path = AdFilePath(filename);
        if (path != null && File.Exists(path))
        {
            FileInfo fileInfo = new FileInfo(path);
            // With CACHE_TIME_DAYS 5, a file last written 6 days ago is deleted and reported as
            // not cached, so the caller downloads it again.
            if (fileInfo.LastWriteTime < DateTime.Now.AddDays(-CACHE_TIME_DAYS))
            {
                Log("cache expired: last modified: " + fileInfo.LastWriteTime + ", now:" + DateTime.Now);
                fileInfo.Delete();
                return false;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// No retry is scheduled here. Loading runs again only through Reload.
    /// </summary>
    void OnWebconfigurationError()
    {
        Log("OnWebconfigurationError");
    }

    void Log(string message)
    {
        if(DEBUG)
        {
           Debug.Log("WC: "+message);
        }
    }
}
