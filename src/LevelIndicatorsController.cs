/*
 * Drives the level progress bar by mapping world x positions between the level start and finish
 * onto a slider's width. OnLevelLoaded must run first; GameController calls it after spawning the
 * bike. It finds level objects by name, tags them and clones one indicator per coin and per
 * checkpoint. Each coin indicator is handed to that coin's CoinRotator, so picking the coin hides
 * both. ResetToLastCheckpoint restores coins after a respawn.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelIndicatorsController : MonoBehaviour {

	public RectTransform handleSlideArea;
	public Transform levelStartPoint;
	public Transform levelEndPoint;
	public Transform player;
	public Transform[] coins;
	public Transform[] checkpoints;
	public RectTransform coinIndicatorPrefab;
	public RectTransform checkpointIndicatorPrefab;
	public Slider playerProgress;

	/// <summary>
	/// Parallel to coins: indicator i belongs to coin i.
	/// </summary>
	private RectTransform[] coinIndicators;
	private RectTransform[] checkpointIndicators;

	public void OnLevelLoaded() {
		coins = GetChildren (GameObject.Find ("coins").transform);
		// assume we have only one checkpoint on a level
		checkpoints = new Transform[1];
		// FindObjectOfType returns a single Checkpoint, so only one gets an indicator.
		checkpoints[0] = GameObject.FindObjectOfType<Checkpoint> ().transform;
		levelStartPoint = GameObject.Find ("level_start").transform;
		levelEndPoint = GameObject.Find ("finish").transform;
		// Tags the finish object and its "finish trigger" child at runtime as "Finish".
		levelEndPoint.tag = "Finish";
		levelEndPoint.Find ("finish trigger").tag = "Finish";
		Init ();
	}

	private void Init() {
		coinIndicators = new RectTransform[coins.Length];
		checkpointIndicators = new RectTransform[checkpoints.Length];
		for (int i = 0; i < coins.Length; i++) {
			coins[i].tag = "Coin";
			RectTransform newCoinIndicator = Instantiate (coinIndicatorPrefab);
			newCoinIndicator.SetParent (handleSlideArea, false);
			coins [i].GetComponent<CoinRotator> ().coinIndicator = newCoinIndicator.gameObject;

			// Fraction of the run: coin x 50 with start 0 and finish 200 gives 0.25, and a
			// 400-wide area shifts it 100 from the template's local x. Not clamped, so objects
			// beyond the ends land off the bar.
			float coordinatesDist = 
				(coins [i].position.x - levelStartPoint.position.x) / 
				(levelEndPoint.position.x - levelStartPoint.position.x);
			float indicatorPosition = coordinatesDist * (handleSlideArea.rect.width);
			Vector3 position = coinIndicatorPrefab.localPosition;
			position.x += indicatorPosition;
			newCoinIndicator.localPosition = position;
			coinIndicators [i] = newCoinIndicator;
		}
		// The template is hidden after cloning; its local position served as the origin for every
		// clone.
		coinIndicatorPrefab.gameObject.SetActive (false);
		for(int i = 0; i < checkpoints.Length; i++) {
			checkpoints[i].tag = "Checkpoint";
			RectTransform newCheckpointIndicator = Instantiate (checkpointIndicatorPrefab);
			newCheckpointIndicator.SetParent (handleSlideArea, false);

			float coordinatesDist = 
				(checkpoints [i].position.x - levelStartPoint.position.x) / 
				(levelEndPoint.position.x - levelStartPoint.position.x);
			float indicatorPosition = coordinatesDist * (handleSlideArea.rect.width);
			Vector3 position = checkpointIndicatorPrefab.localPosition;
			position.x += indicatorPosition;
			newCheckpointIndicator.localPosition = position;
		}
		checkpointIndicatorPrefab.gameObject.SetActive (false);
	}

	void Update() {
		// The bike is destroyed on respawn, so the reference becomes null and is looked up again.
		if (player == null) {
			Motorcycle_Controller moto = GameObject.FindObjectOfType<Motorcycle_Controller> ();
			if (moto != null) {
				player = moto.transform;
			} else {
				return;
			}
		}
		float coordinatesDist = 
			(player.position.x - levelStartPoint.position.x) / 
			(levelEndPoint.position.x - levelStartPoint.position.x);
		// The raw fraction is passed on; the slider clamps it to its range.
		playerProgress.value = coordinatesDist;
	}

	private Transform[] GetChildren(Transform transform) {
		Transform[] transforms = new Transform[transform.childCount];
		for (int i = 0; i < transforms.Length; i++) {
			transforms [i] = transform.GetChild (i);
		}
		return transforms;
	}

	/// <summary>
	/// Shows all coins, then hides the first N in child order, N being the checkpoint's star count:
	/// 2 stars hides children 0 and 1.
	/// </summary>
	public void ResetToLastCheckpoint(Score checkpointScore) {
		for (int i = 0; i < coins.Length; i++) {
			coins [i].gameObject.SetActive (true);
			coinIndicators [i].gameObject.SetActive (true);
		}
		for (int i = 0; i < checkpointScore.collectedStarsCount; i++) {
			coins [i].gameObject.SetActive (false);
			coinIndicators [i].gameObject.SetActive (false);
		}
	}
}
