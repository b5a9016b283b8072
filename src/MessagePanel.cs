/*
 * Shows a text message by activating the panel, and hides it again when the close button is
 * clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessagePanel : MonoBehaviour {

	public Button btnClose;
	public Text lblMessage;

	void Awake() {
		btnClose.onClick.AddListener(() => OnCloseClicked());
	}

	public void ShowMessage(string message) {
		lblMessage.text = message;
		gameObject.SetActive (true);
	}
	public void OnCloseClicked() {
		gameObject.SetActive (false);
	}
}
