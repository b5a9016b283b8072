/*
 * Scales each direct child of this RectTransform by screen width over uiDesignWidth, so 640 pixels
 * gives 0.5, with lowResFactor further applied below 500 pixels.
 */
using UnityEngine;

public class UIAdapter : MonoBehaviour {

	public float uiDesignWidth = 1280;
	public float lowResFactor = 1;

	void Start () {
		RectTransform rt = gameObject.GetComponent<RectTransform> ();

		float factor = Screen.width / uiDesignWidth;

		if (Screen.width < 500) {
			factor *= lowResFactor;
		}

		foreach(RectTransform rTransform in rt){
			Vector3 originalScale = rTransform.localScale;
			rTransform.localScale = new Vector3 (
				originalScale.x*factor,
				originalScale.y*factor,
				originalScale.z*factor
			);
		}
	}
}
