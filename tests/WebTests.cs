/*
 * Starts the web configuration server in-process on a free loopback port. It serves a JSON file
 * named after the game identifier, plus ad files, from a temporary folder, and points HttpClient's
 * default proxy at the server so the game's requests reach it. Tests then wait with Until for the
 * asynchronous downloads and check the breaks, banner, interstitial, links and cache files.
 * Dispose stops the server before the base cleanup runs.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using Example;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

/// <summary>The web configuration, served by the server stand-in on a loopback port from a
/// data folder this test writes.</summary>
public class WebTests : Player, IDisposable
{
    /// <summary>
    /// Kept apart from the game's own data folder, so cached ads and served ads never share files.
    /// </summary>
    readonly string serverData = Path.Combine(Path.GetTempPath(), "webconfigurator-test-" + Guid.NewGuid().ToString("N"));
    WebApplication server;

    /// <summary>
    /// Written without braces so that tests can append fields; Serve adds the braces.
    /// </summary>
    const string Configuration = "\"menuBreak\": 2, \"gameEnterBreak\": 3, \"gameBreak\": 1, \"gameExitBreak\": 4, \"menuExitBreak\": 0, " +
        "\"interstitialAd\": \"full.jpg\", \"interstitialAdStoreId\": \"com.example.full\", \"moreGamesStoreId\": \"com.example.more\", " +
        "\"videoUrl\": \"https://video.example/watch\"";

    void Serve(string json, params string[] adFiles)
    {
        Directory.CreateDirectory(Path.Combine(serverData, "ads_480x320"));
        File.WriteAllText(Path.Combine(serverData, GameSettings.identifier + ".json"), "{" + json + "}");
        // Each served file contains "served" and its name, which lets a test tell a fresh download
        // from a cached copy.
        foreach (string file in adFiles) File.WriteAllText(Path.Combine(serverData, "ads_480x320", file), "served " + file);
        // Port 0 gives a free port; the actual address comes from server.Urls after the server
        // starts.
        server = WebConfiguratorServer.Server.Build(new[] { "--urls", "http://127.0.0.1:0", "--data", serverData, "--Logging:LogLevel:Default=Warning" });
        server.StartAsync().Wait();
        // Replaces the closed-port proxy set by the base constructor.
        HttpClient.DefaultProxy = new WebProxy(server.Urls.First());
    }

    /// <summary>
    /// WebTests lists IDisposable again, so interface dispatch calls this method; it stops the
    /// server, then runs the base cleanup, then deletes the server folder.
    /// </summary>
    public new void Dispose()
    {
        if (server != null) server.StopAsync().Wait();
        base.Dispose();
        if (Directory.Exists(serverData)) Directory.Delete(serverData, true);
    }

    [Fact]
    public void TheServedConfigurationBringsAdBreaksBannerInterstitialLinksAndUpdateNotice()
    {
        Serve(Configuration + ", \"bannerAd\": \"b.jpg\", \"bannerAdStoreId\": \"com.example.banner\", \"currentVersion\": 5", "b.jpg", "full.jpg");
        ToMain();
        // Both the interstitial download and the banner must be ready before the checks below.
        Until(() => WebConfigurator.Instance.InterstitialImagePath != null && Shown("Canvas/BannerAd/BannerImage"));
        Assert.Equal(new[] { 2, 3, 1, 4, 0 }, new[] { WebConfigurator.Instance.menuBreak, WebConfigurator.Instance.gameEnterBreak,
            WebConfigurator.Instance.gameBreak, WebConfigurator.Instance.gameExitBreak, WebConfigurator.Instance.menuExitBreak });
        // The banner texture's bytes are the served file's text, which proves the image was
        // downloaded.
        Assert.Equal("served b.jpg", System.Text.Encoding.UTF8.GetString(Host.Resolve("Canvas/BannerAd/BannerImage").GetComponent<Image>().sprite.texture.data));
        Assert.False(Shown("Canvas/BannerAd/BannerVideo"));
        // The served currentVersion 5 makes the update notice appear.
        Assert.True(Shown("Canvas/UpdatePanel"));

        Do("click Canvas/BannerAd/BannerImage", "click Canvas/MoreGames", "click Canvas/Gifts", "click Canvas/GiftsPanel/Video");
        // Store ids are turned into Play store links, and opened URLs are written to the console,
        // which Log captures.
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.example.banner", Log);
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.example.more", Log);
        Assert.Contains("OpenURL: https://video.example/watch", Log);

        Do("click Canvas/GiftsPanel/Close", "click Canvas/UpdatePanel/Close", "key Escape", "wait 0.05");
        // Escape from main shows the interstitial first; quitting is requested only after it is
        // closed.
        Assert.True(Shown("Canvas/InterstitialPanel"));
        Assert.False(Engine.QuitRequested);
        Do("click Canvas/InterstitialPanel/AdImage/Close");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void AnMp4BannerPlaysInTheVideoPlayer()
    {
        Serve(Configuration + ", \"bannerAd\": \"clip.mp4\", \"bannerAdStoreId\": \"com.example.video\"", "clip.mp4");
        ToMain();
        Until(() => Shown("Canvas/BannerAd/BannerVideo"));
        VideoPlayer player = Host.Resolve("Canvas/BannerAd/BannerVideo").GetComponent<VideoPlayer>();
        Assert.True(player.isPlaying);
        // The player plays the downloaded copy in the ads cache, using its full path.
        Assert.Equal(Path.Combine(Path.GetFullPath(WebConfigurator.DownloadedAdsBasePath()), "clip.mp4"), player.url);
        Assert.False(Shown("Canvas/BannerAd/BannerImage"));
    }

    [Fact]
    public void ACachedAdIsUsedAgainUntilFiveDaysOldAndABadNameIsRefused()
    {
        // b.jpg is not served, so the banner can only come from the cache written below.
        Serve(Configuration + ", \"bannerAd\": \"b.jpg\", \"bannerAdStoreId\": \"com.example.banner\"", "full.jpg");
        string cache = WebConfigurator.DownloadedAdsBasePath();
        Directory.CreateDirectory(cache);
        File.WriteAllText(cache + "b.jpg", "cached");
        File.WriteAllText(cache + "full.jpg", "old");
        // Six days old is past the five-day limit, so full.jpg is downloaded again, while the
        // fresh b.jpg is kept.
        File.SetLastWriteTime(cache + "full.jpg", DateTime.Now.AddDays(-6));
        ToMain();
        Until(() => WebConfigurator.Instance.InterstitialImagePath != null && Shown("Canvas/BannerAd/BannerImage"));
        Assert.Equal("cached", File.ReadAllText(cache + "b.jpg"));
        Assert.Equal("served full.jpg", File.ReadAllText(cache + "full.jpg"));

        server.StopAsync().Wait();
        // The interstitial name is swapped for one that climbs out of the ads folder; the game is
        // then started again on the same data.
        Serve(Configuration.Replace("full.jpg", "../../escape.jpg"), "escape.jpg");
        Host.Start(dataPath);
        ToMain();
        Until(() => Log.Contains("interstitial not loaded: invalid file name"));
        // The refused name leaves the interstitial not ready.
        Assert.False(InterstitialAd.Instance.IsReady());
    }
}
