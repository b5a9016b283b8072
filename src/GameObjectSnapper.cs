/*
 * When the rear wheel leaves this collider, the snapping object bursts 70 particles, plays the
 * snap sound and is hidden; disabling the collider stops it firing again.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class GameObjectSnapper : MonoBehaviour {

	public AudioClip snapSound;
	public GameObject snappingGameObject;
	public ParticleSystem emitter;

	void Start() {
		// Looks up the emitter by object name "snap_emitter", replacing any inspector value.
		emitter = GameObject.Find ("snap_emitter").GetComponent<ParticleSystem>();
	}

	void OnCollisionExit(Collision collisionInfo) {
		if (collisionInfo.transform.tag == "rear_wheel") {
			if (emitter != null) {
				emitter.transform.position = snappingGameObject.transform.position;
				emitter.Emit (70);
			}
			GetComponent<Collider>().enabled = false;
			GetComponent<AudioSource>().PlayOneShot (snapSound);
			snappingGameObject.SetActive (false);
		}
	}
}
