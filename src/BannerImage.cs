/*
 * Shows the banner as an image. ShowAd loads the file at BannerImagePath into a new sprite and
 * turns this object on, and a click opens the banner's store URL.
 */
using UnityEngine;
using UnityEngine.UI;

public class BannerImage : MonoBehaviour
{
    private Image _adImage;
    private Button _adButton;

	void Awake ()
	{
        _adImage = GetComponent<Image>();
        _adButton = GetComponent<Button>();
        
		_adButton.onClick.AddListener(()=>{OnClick();});
	}

    public void ShowAd()
    {
        _adImage.sprite = CreateSprite();
        gameObject.SetActive(true);
    }

    void OnClick()
    {
        NativeHandler.ToURL(WebConfigurator.Instance.BannerStoreUrl);
    }

    /// <summary>
    /// When the file is missing this returns null, and ShowAd still turns the object on with no
    /// sprite.
    /// </summary>
    static Sprite CreateSprite()
    {
        if (System.IO.File.Exists(WebConfigurator.Instance.BannerImagePath))
        {
            var bytes = System.IO.File.ReadAllBytes(WebConfigurator.Instance.BannerImagePath);
            // LoadImage resizes the texture to the file's real size, so the sprite rect takes that size.
            Texture2D texture = new Texture2D(BannerAd.WIDTH, BannerAd.HEIGHT);
            texture.LoadImage(bytes);
            return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
        }
        return null;
    }
}
