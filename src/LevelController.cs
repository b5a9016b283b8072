/*
 * Shows a loading overlay, settles the selected level index, then loads the scene "level" plus
 * that index additively over the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(GameController))]
[RequireComponent(typeof(LevelIndicatorsController))]
public class LevelController : MonoBehaviour {

	public int testLevelIndex = -1;

	public static string CURRENT_LEVEL_NAME = null;

	void Start () {
		// make sure we have valid level index
		UILoading.Show ("loading...");
		Log.i("selected level: " + LevelSelector.SELECTED_LEVEL_INDEX);
		// A negative index becomes 0, and testLevelIndex above zero overrides it.
		if (LevelSelector.SELECTED_LEVEL_INDEX < 0) {
			LevelSelector.SELECTED_LEVEL_INDEX = 0;
		}
		if (testLevelIndex > 0) {
			LevelSelector.SELECTED_LEVEL_INDEX = testLevelIndex;
		}

		CURRENT_LEVEL_NAME = GetCurrentLevelName();
		Log.i("loading level: " + CURRENT_LEVEL_NAME);
		SceneManager.LoadScene (CURRENT_LEVEL_NAME, LoadSceneMode.Additive);
	}

	public static void UnlockNextLevel() {
	}

	public static bool IsLastLevel() {
		return false;
	}

	/// <summary>
	/// Example: index 4 gives "level4", which must match a scene name in the build.
	/// </summary>
	public static string GetCurrentLevelName() {
		return "level" + LevelSelector.SELECTED_LEVEL_INDEX;
	}
}
