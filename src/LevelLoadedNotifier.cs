using UnityEngine;

/// <summary>
/// Placed in each level scene so GameController starts the run once the additive scene is in place.
/// </summary>
public class LevelLoadedNotifier : MonoBehaviour {

	// Use this for initialization
	void Start () {
		FindObjectOfType<GameController> ().OnLevelLoaded ();
	}
}
