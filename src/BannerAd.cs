/*
 * Shows a downloaded banner ad as a still image or a looping video, picked by the file extension
 * of the path WebConfigurator publishes. Awake finds the two child components. Start hides both,
 * and each banner-loaded event, plus one check at Start, turns on the matching child. That child
 * then reads the same path and store URL from WebConfigurator.Instance itself.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BannerAd : MonoBehaviour
{
    /// <summary>
    /// BannerImage uses these as the size of the texture it creates before the file's bytes are
    /// loaded.
    /// </summary>
    public const int WIDTH = 480;
    public const int HEIGHT = 320;
    public enum Type
    {
        DISABLED,
        IMAGE,
        VIDEO
    }

    private BannerImage _bannerImage;
    private BannerVideo _bannerVideo;
    private Type _type;

    /// <summary>
    /// The event is static, so OnDisable must unsubscribe, or the event would keep calling into a
    /// disabled or destroyed banner.
    /// </summary>
    private void OnEnable()
    {
        WebConfigurator.onBannerAdLoaded += OnBannerLoaded;
    }

    private void OnDisable()
    {
        WebConfigurator.onBannerAdLoaded -= OnBannerLoaded;
    }

    void Awake()
    {
        var bannerImageT = transform.Find("BannerImage");
        var bannerVideoT = transform.Find("BannerVideo");
        _bannerImage = bannerImageT.GetComponent<BannerImage>();
        _bannerVideo = bannerVideoT.GetComponent<BannerVideo>();
    }

    void Start()
    {
        _bannerImage.gameObject.SetActive(false);
        _bannerVideo.gameObject.SetActive(false);
        // Covers a banner that finished loading before OnEnable subscribed, because an event
        // raised earlier is not replayed.
        OnBannerLoaded();
    }

    void OnBannerLoaded()
    {
        if (IsReady())
        {
            _type = AdType();
            switch (_type)
            {
                case Type.IMAGE:
                    _bannerImage.ShowAd();
                    break;
                case Type.VIDEO:
                    _bannerVideo.ShowAd();
                    break;
            }
        }
    }

    public bool IsReady()
    {
        if (string.IsNullOrEmpty(WebConfigurator.Instance.BannerImagePath))
        {
            return false;
        }

        if (string.IsNullOrEmpty(WebConfigurator.Instance.BannerStoreUrl))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// The match is case-sensitive. A path ending in ".JPG" or ".png" gives DISABLED, and
    /// OnBannerLoaded then shows nothing.
    /// </summary>
    public Type AdType()
    {
        if (WebConfigurator.Instance.BannerImagePath.EndsWith(".jpg"))
        {
            return Type.IMAGE;
        }

        if (WebConfigurator.Instance.BannerImagePath.EndsWith(".mp4"))
        {
            return Type.VIDEO;
        }

        return Type.DISABLED;
    }
}
