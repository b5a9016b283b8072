using UnityEngine;

/// <summary>
/// On the rider's body: touching anything solid is a crash, unless the bike's run has already
/// ended by the finish or an earlier crash.
/// </summary>
public class BodyTrigger : MonoBehaviour {

	public GameController gameController;

	void OnTriggerEnter(Collider other) {
		Motorcycle_Controller bike = gameController.motorcycleController;
		if (bike.runEnded || other.isTrigger) {
			return;
		}
		bike.runEnded = true;
		gameController.OnPlayerCrashed ();
	}
}
