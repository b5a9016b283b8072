/*
 * Plays one-shot clips through the required AudioSource; at start it re-parents itself to the
 * first camera found and moves to that camera's position.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundEffects : MonoBehaviour {


	#region Clips

	public AudioClip cashIn;

	#endregion

	#region Components

	private AudioSource audioSfxPlayer;

	private void Awake(){
		audioSfxPlayer = GetComponent<AudioSource> ();
	}

	#endregion

	void Start () {
		Transform camTransform = FindObjectOfType<Camera> ().transform;
		transform.parent = camTransform;
		transform.localPosition = Vector3.zero;
	}

	public void Play(AudioClip clip){
		audioSfxPlayer.PlayOneShot(clip);
	}
}
