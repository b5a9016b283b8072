using UnityEngine;

/// <summary>
/// A bike entering the checkpoint stores its position and a copy of the score, where the bike
/// respawns after a crash. Zero means no checkpoint was reached in this level yet.
/// </summary>
public class Checkpoint : MonoBehaviour {

	public static Score scoreAtLastPoint;

	private static Vector3 lastPosition = Vector3.zero;

	void Awake() {
		// the level scene is loaded anew at each level start
		lastPosition = Vector3.zero;
		scoreAtLastPoint = null;
	}

	void OnTriggerEnter(Collider other) {
		if (other.attachedRigidbody == null || other.attachedRigidbody.GetComponent<Motorcycle_Controller> () == null) {
			return;
		}
		lastPosition = transform.position;
		scoreAtLastPoint = GameController.score.GetACopy ();
	}

	public static Vector3 GetLastPosition() {
		return lastPosition;
	}
}
