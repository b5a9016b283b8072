/*
 * Keeps one music player alive across scene loads and switches its looping clip between menu and
 * game music.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class MusicController : MonoBehaviour {

	private static MusicController instance;

	public AudioClip menuMusic;
	public AudioClip gameMusic;

	/// <summary>
	/// Any later copy, such as one from a reloaded scene, destroys itself so the first instance
	/// keeps playing.
	/// </summary>
	void Awake() {
		if(instance != null && instance != this) {
			GameObject.Destroy(this.gameObject);
			return;
		} else {
			instance = this;
		}
		GameObject.DontDestroyOnLoad(this.gameObject);
	}

	public void PlayMenuMusic() {
		AudioSource source = GetComponent<AudioSource>();
		// Menu music already playing is left alone; game music always restarts from the start.
		if (source.isPlaying && source.clip == menuMusic) {
			return;
		}
		source.Stop ();
		source.clip = menuMusic;
		source.loop = true;
		source.Play ();
	}
	public void PlayGameMusic() {
		AudioSource source = GetComponent<AudioSource>();
		source.Stop ();
		source.clip = gameMusic;
		source.loop = true;
		source.Play ();
	}
	public void Stop() {
		GetComponent<AudioSource>().Stop ();
	}
}
