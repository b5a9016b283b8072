/*
 * Spins a coin about its vertical axis each frame; picking it hides both coin and its progress-bar
 * indicator.
 */
using UnityEngine;

public class CoinRotator : MonoBehaviour {

	public GameObject coinIndicator;
	public float speed = 60;

	// Update is called once per frame
	void Update () {
		transform.Rotate(0, speed * Time.deltaTime, 0);	
	}

	public void PickCoin() {
		coinIndicator.SetActive (false);
		this.gameObject.SetActive (false);
	}
}
