/*
 * Shows an interstitial image ad on a panel, opens its store URL when clicked and hides the panel
 * on close. Awake wires the ad button and its Close child and registers this component as the
 * static Instance, which OnDestroy clears. A caller checks IsReady, calls ShowAd and can set
 * onInterstitialClosed. Closing happens through the close button or, with CloseOnClick, through a
 * click on the ad.
 */
using UnityEngine;
using UnityEngine.UI;

public class InterstitialAd : MonoBehaviour
{
    public delegate void OnInterstitialClosed();
    private const int WIDTH = 480;
    private const int HEIGHT = 320;

    public static InterstitialAd Instance;

    public bool CloseOnClick;
    public Transform panelInterstitial;
    public OnInterstitialClosed onInterstitialClosed;

    private Image _adImage;
    private Button _adButton;
    private Button _closebutton;

    void Awake()
    {
        // Expects a child named AdImage that carries both an Image and a Button and has its own
        // child named Close.
        _adImage = panelInterstitial.Find("AdImage").GetComponent<Image>();
        _adButton = panelInterstitial.Find("AdImage").GetComponent<Button>();

        _closebutton = _adButton.transform.Find("Close").GetComponent<Button>();

        _adButton.onClick.AddListener(() => { OnClick(); });
        _closebutton.onClick.AddListener(() => { Close(); });
        Instance = this;
    }

    /// <summary>
    /// Returns false when WebConfigurator does not exist yet. Otherwise it needs both the image
    /// path and the store URL to be non-empty.
    /// </summary>
    public bool IsReady()
    {
        if (WebConfigurator.Instance == null)
        {
            return false;
        }

        return !(string.IsNullOrEmpty(WebConfigurator.Instance.InterstitialImagePath)
            || string.IsNullOrEmpty(WebConfigurator.Instance.InterstitialStoreUrl));
    }

    public void ShowAd()
    {
        // The texture of an earlier show is released before a new one is made.
        if (_adImage.sprite != null)
        {
            Destroy(_adImage.sprite.texture);
        }
        _adImage.sprite = CreateSprite();
        panelInterstitial.gameObject.SetActive(true);
    }

    void OnClick()
    {
        NativeHandler.ToURL(WebConfigurator.Instance.InterstitialStoreUrl);
        if (CloseOnClick)
        {
            Close();
        }
    }

    void Close()
    {
        // The callback runs on every close and before the panel is hidden, so a handler set once
        // is called each time.
        if (onInterstitialClosed != null)
        {
            onInterstitialClosed();
        }

        panelInterstitial.gameObject.SetActive(false);
    }

    static Sprite CreateSprite()
    {
        if (System.IO.File.Exists(WebConfigurator.Instance.InterstitialImagePath))
        {
            var bytes = System.IO.File.ReadAllBytes(WebConfigurator.Instance.InterstitialImagePath);
            Texture2D texture = new Texture2D(WIDTH, HEIGHT);
            texture.LoadImage(bytes);
            // LoadImage resizes the texture to the file's real size, so the sprite rect takes that size.
            return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
        }
        return null;
    }

    void OnDestroy()
    {
        Instance = null;
    }
}
