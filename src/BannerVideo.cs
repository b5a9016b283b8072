/*
 * Plays the banner as a looping, silent video from BannerImagePath and opens the banner store URL
 * on click.
 */
using UnityEngine.Video;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class BannerVideo : UnityEngine.MonoBehaviour
{
	private VideoPlayer _videoPlayer;
	private RawImage _image;
	private Button _button;

	/// <summary>
	/// The player uses URL mode and does not play on awake, so nothing plays until ShowAd gives it
	/// a URL.
	/// </summary>
	void Awake ()
	{
		_videoPlayer = GetComponent<VideoPlayer>();
		_videoPlayer.source = VideoSource.Url;
		_videoPlayer.playOnAwake = false;
		_videoPlayer.waitForFirstFrame = false;
		_videoPlayer.isLooping = true;
		_videoPlayer.audioOutputMode = VideoAudioOutputMode.None;

		_image = GetComponent<RawImage>();
		_button = GetComponent<Button>();
        
		_button.onClick.AddListener(()=>{OnClick();});
	}

    void OnClick()
    {
        NativeHandler.ToURL(WebConfigurator.Instance.BannerStoreUrl);
    }

    public void ShowAd()
    {
        // The object is turned on before Play, because a VideoPlayer on an inactive object cannot
        // play.
        gameObject.SetActive(true);
		_videoPlayer.url = WebConfigurator.Instance.BannerImagePath;
		_videoPlayer.Play();
	}
}
