using UnityEngine;

/// <summary>
/// On the rider's body: touching anything solid is a crash, reported once.
/// </summary>
public class BodyTrigger : MonoBehaviour {

	public GameController gameController;

	private bool crashed = false;

	void OnTriggerEnter(Collider other) {
		if (crashed || other.isTrigger) {
			return;
		}
		crashed = true;
		gameController.OnPlayerCrashed ();
	}
}
