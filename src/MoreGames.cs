/*
 * Hides its button when no interstitial store URL is configured; otherwise a click opens that URL
 * through the native handler.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoreGames : MonoBehaviour {

	public string campaignSource;

	void Start () {
		if (WebConfigurator.Instance.InterstitialStoreUrl == null) {
			gameObject.SetActive (false);
			return;
		}
		GetComponent<Button> ().onClick.AddListener (
			delegate {
				OnClick();
			}
		);
	}

	public void OnClick () {
		NativeHandler.ToURL (WebConfigurator.Instance.InterstitialStoreUrl);
	}
}
