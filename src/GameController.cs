/*
 * Runs one level session: it spawns the chosen bike prefab, adds its saved upgrades and wires it
 * to the UI, camera and body trigger, then tracks time, stars and flips in the static Score. A
 * crash spends a life and, after respawnTime, either respawns at the last checkpoint or, once
 * lives drop below zero, routes through NativeHandler to the level-failed dialog. Finishing turns
 * the Score into money and saves stars, best time and the next level's unlock. CRASH_COUNT is
 * static, so it survives scene reloads and decides whether a level start waits on
 * NativeHandler.OnGameEnter.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour {

	/// <summary>
	/// Zero on level entry makes OnLevelLoaded wait for NativeHandler.OnGameEnter; its parity in
	/// ResetFromLastCheckpoint decides whether OnGameBreak is called.
	/// </summary>
	public static int CRASH_COUNT = 0;

	public bool IsMobile;
	public bool IsMobileTest;
	public GameObject[] motoPrefabs;
	/// <summary>
	/// Takes effect only when greater than zero, so index 0 cannot be forced this way.
	/// </summary>
	public int testBikeIndex = -1;
	public Motorcycle_Controller motorcycleController;
	private MotorbikeUIController motorcycleUIController;
	private LevelIndicatorsController levelIndicatorsController;
	private BodyTrigger playerBodyTrigger;

	// Lives
	public static string PREFS_TOTAL_LIVES = "prefs_total_lives";
	/// <summary>
	/// Base lives per level; OnLevelLoaded adds 3 when UnlockLives3 is unlocked, giving 5.
	/// </summary>
	public static int TOTAL_LIVES = 2;
	/// <summary>
	/// Decremented before each respawn: with 2 lives, crashes leave 1, then 0, then -1, and -1
	/// fails the level, so the player gets three runs.
	/// </summary>
	private int livesCount = 3;

	// Dialogs
	public GameObject dialogLevelCompleted;
	public GameObject dialogLevelFailed;
	public GameObject dialogLevelPaused;
	public Text gameOverContinueMessage;
	public Text lblLivesCount;

	public Text gameFinishStars;
	public Text gameFinishStarsTotal;
	public Text gameFinishFrontFlips;
	public Text gameFinishFrontFlipsTotal;
	public Text gameFinishBackFlips;
	public Text gameFinishBackFlipsTotal;
	public Text gameFinishTime;
	public Text gameFinishTimeTotal;
	public GameObject gameFinishHighscoreMark;
	public Text gameFinishTotal;
	public Text lblCurrentMoney;
	public GameObject extraLife;
	public Text lblExtraLifeCost;

	// Messages
	public Text lblLevelTime;
	public float respawnTime = 3;
	/// <summary>
	/// Per-star and per-flip rewards; levelTimeBonus is paid in full under 90 seconds, halved
	/// otherwise.
	/// </summary>
	public int starCollectBonus = 1000;
	public int frontFlipBonus   = 3000;
	public int backFlipBonus    = 3000;
	public int levelTimeBonus   = 6000;

	/// <summary>
	/// Set by any crash; it makes restart set CRASH_COUNT to 1 and menu skip
	/// NativeHandler.OnGameExit.
	/// </summary>
	private bool IsGameOver = false;

	private int totalScore = 0;

	// Scores
	public static Score score;
	public Text levelLabel;
	private int selectedBikeIndex;
	/// <summary>
	/// Reset to checkpointContinueStartCost each level and raised by 100 per paid continue, so
	/// costs run 100, 200, 300 with the default.
	/// </summary>
	private int continueCost = 0;
	public int checkpointContinueStartCost = 100;
	private bool IsLevelFailed;

	/// <summary>
	/// Only while true does Update advance score.time.
	/// </summary>
	private bool GameRunning = false;

	/// <summary>
	/// Caches sibling components that OnLevelLoaded and InitMotorcycle use later.
	/// </summary>
	void Awake() {
		motorcycleUIController = transform.GetComponent<MotorbikeUIController> ();
		levelIndicatorsController = transform.GetComponent<LevelIndicatorsController>();
	}

	public void OnLevelLoaded() {
		Time.timeScale = 1;
		Application.targetFrameRate = 60;
		AudioListener.pause = false;
		FindObjectOfType<MusicController> ().PlayGameMusic ();

		IsGameOver = false;

		// Example: unlocked gives 2 + 3 = 5 lives, otherwise 2.
		int unlockedLives = UnlockLives3.IsUnlocked () ? 3 : 0;
		livesCount = TOTAL_LIVES + unlockedLives;
		lblLivesCount.text = "" + livesCount;
		continueCost = checkpointContinueStartCost;

		score = new Score ();
		levelLabel.text = "L" + (LevelSelector.SELECTED_LEVEL_INDEX + 1);

		// vehicle index
		selectedBikeIndex = VehicleSelection.SELECTED_VEHICLE_INDEX;
		Log.i ("selected vehicle index: " + 
			VehicleSelection.SELECTED_VEHICLE_INDEX + 
			", id=" + VehicleSelection.SELECTED_VEHICLE_ID);
		if (testBikeIndex > 0) {
			selectedBikeIndex = testBikeIndex;
		}

		// Spawns at the prefab's stored position, which ResetFromLastCheckpoint also treats as the
		// level start.
		GameObject newBike = Instantiate(
			motoPrefabs[selectedBikeIndex], 
			motoPrefabs[selectedBikeIndex].transform.position, Quaternion.identity);
		motorcycleController = newBike.transform.GetComponent<Motorcycle_Controller>();

		// Must follow the assignment above, since InitMotorcycle works on motorcycleController.
		InitMotorcycle ();

		levelIndicatorsController.OnLevelLoaded ();

		// resume to init ragdoll low timeScale
		ResumeGame ();

		// On a first entry with no crashes yet, a loading overlay is shown and audio paused until
		// NativeHandler calls OnGameEnterCallback; otherwise the callback runs at once.
		if (GameController.CRASH_COUNT == 0) {
			// wait for the level to load and then show ad...
			UILoading.Show("loading...");
			AudioListener.pause = true;
			NativeHandler.OnGameEnter (OnGameEnterCallback);
		} else {
			OnGameEnterCallback ();
		}
	}

	/// <summary>
	/// Clears the overlay and audio pause and resumes the clock and time scale.
	/// </summary>
	public void OnGameEnterCallback() {
		AudioListener.pause = false;
		UILoading.Close ();
		ResumeGame ();
	}

	/// <summary>
	/// Runs after every spawn. It looks up the children "body" and "body/body_trigger" by name, so
	/// the bike prefab is expected to contain them.
	/// </summary>
	private void InitMotorcycle() {
		// Each spawn is a fresh prefab copy, so bonuses are added once per bike and do not stack
		// across respawns.
		ApplyUpgrades ();

		motorcycleController.forMobile = IsMobile;
		motorcycleController.SetGameController (this);
		motorcycleController.motorUIController = motorcycleUIController;

		levelIndicatorsController.player = motorcycleController.transform.Find ("body");
		FindObjectOfType<SmoothFollow> ().target = motorcycleController.transform;
		playerBodyTrigger = motorcycleController.transform.Find ("body/body_trigger").GetComponent<BodyTrigger> ();
		playerBodyTrigger.gameController = this;
	}

	private void ApplyUpgrades() {
		// A null vehicle id falls back to "bike_1" for the upgrade lookups.
		string vehicle = VehicleSelection.SELECTED_VEHICLE_ID == null ? 
			"bike_1" : VehicleSelection.SELECTED_VEHICLE_ID;
		Log.i ("loading params for: " + vehicle);
		int upgradeInAir = UpgradeItem.GetLevel(UpgradeItem.Upgrade.ROTATION, vehicle);
		int upgradeJump = UpgradeItem.GetLevel(UpgradeItem.Upgrade.JUMP, vehicle);
		int upgradeSpeed = UpgradeItem.GetLevel(UpgradeItem.Upgrade.SPEED, vehicle);
		Log.i ("inAir=" + upgradeInAir + ", jump=" + upgradeJump + ", speed=" + upgradeSpeed);
		// Bonus scales with level over LEVEL_MAX; at LEVEL_MAX it adds 5000 jump force, 10 speed
		// and 10 air rotation.
		motorcycleController.jumpForce += 5000 * upgradeJump / UpgradeItem.LEVEL_MAX;
		motorcycleController.speed += 10 * upgradeSpeed / UpgradeItem.LEVEL_MAX;
		motorcycleController.inAirRotationSpeed += 10 * upgradeInAir / UpgradeItem.LEVEL_MAX;
	}

	public void OnPlayerCrashed() {
		GameRunning = false;
		IsGameOver = true;
		StartCoroutine(RestartAtCheckPoint ());
	}

	/// <summary>
	/// The life is spent at once but CRASH_COUNT only rises after the wait. Example: at 0 lives a
	/// crash leaves -1, so after respawnTime the failure path runs instead of a respawn.
	/// </summary>
	IEnumerator RestartAtCheckPoint() {
		livesCount--;
		yield return new WaitForSeconds (respawnTime);
		GameController.CRASH_COUNT++;
		if (livesCount < 0) {
			// wait for the level to load and then show ad...
			UILoading.Show("loading...");
			AudioListener.pause = true;			
			NativeHandler.OnGameBreak (OnGameBreakCallback);
		} else {
			// livesCount is at least 0 here, so the failing branch of ResetFromLastCheckpoint is
			// not taken from this call.
			ResetFromLastCheckpoint (false);
		}
	}

	/// <summary>
	/// Sets time scale to 0 through PauseGame, then shows the failed dialog with the current money.
	/// </summary>
	public void OnGameBreakCallback() {
		AudioListener.pause = false;
		UILoading.Close ();
		PauseGame ();
		ShowLevelFailedMenu ();
	}

	/// <summary>
	/// bonusLife true lets a paid continue respawn even though livesCount stays negative; the next
	/// crash then makes it more negative and fails again.
	/// </summary>
	private void ResetFromLastCheckpoint(bool bonusLife) {
		if (livesCount < 0 && !bonusLife) {
			IsLevelFailed = true;

			UILoading.Show("loading...");
			// Odd crash counts go through NativeHandler.OnGameBreak; even ones open the failed
			// menu directly.
			if (CRASH_COUNT % 2 == 1) {
				AudioListener.pause = true;			
				NativeHandler.OnGameBreak (OnGameBreakCallback);
			} else {
				OnGameBreakCallback ();
			}
			return;
		}
		IsLevelFailed = false;
		// A negative count after a paid continue is shown as 0.
		lblLivesCount.text = livesCount < 0 ? "0" : "" + livesCount;

		Destroy (motorcycleController.gameObject);

		Vector3 playerPosition;
		// Vector3.zero from Checkpoint means none reached, so the run restarts at the prefab
		// position with a fresh Score.
		if (Checkpoint.GetLastPosition () == Vector3.zero) {	// 0 checkpoint
			playerPosition = motoPrefabs [selectedBikeIndex].transform.position;
			score = Score.CreateInstance ();
		} else {
			playerPosition = Checkpoint.GetLastPosition ();
			score = Checkpoint.scoreAtLastPoint.GetACopy ();
		}

		// Re-shows coins, then hides as many as the restored score has stars.
		levelIndicatorsController.ResetToLastCheckpoint (score);

		// Keeps the prefab's y and z and takes only x from the checkpoint: checkpoint (120, 8, 0)
		// with prefab (0, 2, 0) spawns at (120, 2, 0).
		Vector3 initialPosition = motoPrefabs[selectedBikeIndex].transform.position;
		initialPosition.x = playerPosition.x;
		GameObject newBike = Instantiate(
			motoPrefabs[selectedBikeIndex], 
			initialPosition, Quaternion.identity);
		// Destroy above only takes effect at the end of the frame, so the old bike is hidden right
		// away.
		motorcycleController.gameObject.SetActive (false);
		Destroy (motorcycleController);
		motorcycleController = newBike.transform.GetComponent<Motorcycle_Controller>();

		InitMotorcycle ();

		ResumeGame ();
	}

	/// <summary>
	/// After a crash the reloaded level starts with CRASH_COUNT 1, so OnLevelLoaded skips
	/// OnGameEnter.
	/// </summary>
	public void OnRestartClicked() {
		if (IsGameOver) {
			GameController.CRASH_COUNT = 1;
		}
		SceneManager.LoadScene (SceneManager.GetActiveScene().name);
	}

	/// <summary>
	/// Checks saved money against continueCost; when short it shows a message and keeps the dialog
	/// open.
	/// </summary>
	public void OnContinueFromCheckpointClicked() {
		int money = PrefsHelper.GetMoney ();
		if (money < continueCost) {
			gameOverContinueMessage.text = "Ups! No money...";
			gameOverContinueMessage.gameObject.SetActive (true);
			return;
		}
		PrefsHelper.DeductMoney (continueCost);
		lblLivesCount.text = "0";
		continueCost += 100;
		// Undoes the zero time scale set by PauseGame when the failed dialog opened.
		Time.timeScale = 1;
		dialogLevelFailed.SetActive (false);
		ResetFromLastCheckpoint (true);
	}

	public void OnJumpClicked() {
		motorcycleController.Jump ();
	}

	public void StarCollected() {
		score.collectedStarsCount++;
	}

	public void FrontFlipDone() {
		score.frontFlipsCount++;
	}

	public void BackFlipDone() {
		score.backFlipsCount++;
	}

	/// <summary>
	/// The clock runs while GameRunning is true; ResumeGame sets it and PauseGame clears it.
	/// </summary>
	void Update() {
		if (GameRunning) {
			MeasureTime ();
		}
	}

	/// <summary>
	/// Adds scaled frame time; the label shows whole seconds, truncated.
	/// </summary>
	private void MeasureTime() {
		score.time += Time.deltaTime;
		lblLevelTime.text = MessageFormatter.FormatLevelTime ((int)score.time);
	}

	private void ShowLevelFailedMenu() {
		lblCurrentMoney.text = "$" + PrefsHelper.GetMoney ();
		dialogLevelFailed.SetActive (true);	
	}

	private void Restart() {
		SceneManager.LoadScene (SceneManager.GetActiveScene().name);
	}

	/// <summary>
	/// The clock keeps running through the 2-second delay, so the recorded time includes it.
	/// </summary>
	public void OnLevelCompleted() {
		motorcycleController.PlayCrowdCheering ();
		StartCoroutine (DisplayLevelCompletedMenu());
	}

	IEnumerator DisplayLevelCompletedMenu() {
		yield return new WaitForSeconds (2);
		GameRunning = false;
		LevelCompleted ();
	}

	private void PauseGame() {
		Motorcycle_Controller.Pause ();
		Time.timeScale = 0f;
		GameRunning = false;
	}

	private void ResumeGame() {
		Time.timeScale = 1f;
		Motorcycle_Controller.Resume ();
		GameRunning = true;
	}

	public void LevelCompleted() {
		gameFinishStars.text = "" + score.collectedStarsCount + "/3 x $" + starCollectBonus;
		gameFinishFrontFlips.text = "" + score.frontFlipsCount + " x $" + frontFlipBonus;
		gameFinishBackFlips.text = "" + score.backFlipsCount + " x $" + backFlipBonus;
		gameFinishTimeTotal.text = "$" + levelTimeBonus;
		gameFinishTime.text = "" + MessageFormatter.FormatLevelTime ((int)score.time);

		// Example: 2 stars, 1 front flip, 0 back flips in 75 s give 2000 + 3000 + 0 + 6000 =
		// 11000.
		int starsScore = score.collectedStarsCount * starCollectBonus;
		int frontFlipScore = score.frontFlipsCount * frontFlipBonus;
		int backFlipScore = score.backFlipsCount * backFlipBonus;
		// At 90 seconds or more, the default 6000 becomes 3000.
		int timeScore = score.time < 90 ? levelTimeBonus : levelTimeBonus / 2;

		gameFinishStarsTotal.text = "$" + starsScore;
		gameFinishFrontFlipsTotal.text = "$" + frontFlipScore;
		gameFinishBackFlipsTotal.text = "$" + backFlipScore;
		gameFinishTimeTotal.text = "$" + timeScore;

		totalScore = score.collectedStarsCount * starCollectBonus + 
			score.frontFlipsCount * frontFlipBonus + 
			score.backFlipsCount * backFlipBonus + 
			timeScore;
		
		// save score
		PrefsHelper.AddMoney (totalScore);
		LevelPrefsHelper.SetLevelStars (LevelSelector.SELECTED_LEVEL_INDEX, score.collectedStarsCount);

		gameFinishTotal.text = "TOTAL: $" + totalScore;

		// A negative stored time counts as no record; a new best is saved truncated, so 75.6 s
		// becomes 75.
		int levelTime = LevelPrefsHelper.GetLevelTime (LevelSelector.SELECTED_LEVEL_INDEX);
		if (levelTime < 0 || score.time < levelTime) {
			gameFinishHighscoreMark.SetActive (true);
			LevelPrefsHelper.SetLevelTime (LevelSelector.SELECTED_LEVEL_INDEX, (int)score.time);
		}

		// Unlocks the next index and saves the level data.
		LevelPrefsHelper.UnlockLevel (LevelSelector.SELECTED_LEVEL_INDEX + 1);
		LevelPrefsHelper.Save ();

		// display menu
		dialogLevelCompleted.SetActive (true);

	}

	public void OnPauseClicked() {
		dialogLevelPaused.SetActive (true);
		PauseGame ();
	}

	public void OnResumeClicked() {
		dialogLevelPaused.SetActive (false);
		ResumeGame ();
	}

	/// <summary>
	/// Resetting CRASH_COUNT makes the next level entry wait on OnGameEnter; after a crash the exit
	/// skips NativeHandler.OnGameExit and loads "main" directly.
	/// </summary>
	public void OnMenuClicked() {
		CRASH_COUNT = 0;
		if (IsGameOver) {
			OnGameExitCallback ();
			return;
		}
		NativeHandler.OnGameExit (OnGameExitCallback);
	}

	public void OnGameExitCallback() {
		AudioListener.pause = false;
		SceneManager.LoadScene ("main");
	}

	public void OnNextLevelClicked() {
		// At index 35 it loads build scene 0 instead of advancing.
		if (LevelSelector.SELECTED_LEVEL_INDEX == 35) {
			SceneManager.LoadScene (0);
		} else {
			LevelSelector.SELECTED_LEVEL_INDEX++;
			// Reset so the next level is treated as a first entry.
			CRASH_COUNT = 0;
			SceneManager.LoadScene (SceneManager.GetActiveScene().name);
		}
	}
}
