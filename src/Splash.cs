/*
 * Spins the spinner around z at spinnerSpeed degrees per second while waiting one second, then
 * starts loading the scene named main asynchronously.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class Splash : MonoBehaviour {

	public RectTransform _spinner;
	private Vector3 rotationEuler;

	public float spinnerSpeed = 120;

	// Use this for initialization
	void Start () {
		StartCoroutine (WaitAndLoad ());
	}

	void Update(){
		rotationEuler-=Vector3.forward * spinnerSpeed * Time.deltaTime;
		_spinner.rotation = Quaternion.Euler (rotationEuler);
	}

	IEnumerator WaitAndLoad() {
		yield return new WaitForSeconds (1);
		SceneManager.LoadSceneAsync ("main");
	}
}
