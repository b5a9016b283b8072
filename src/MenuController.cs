using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Pages through levels. The plates under levelPlatesHolder show consecutive level numbers,
/// starting at firstLevelIndex.
/// </summary>
public class MenuController : MonoBehaviour {
	public Transform levelPlatesHolder;

	private LevelPlate[] levelPlates;

	/// <summary>
	/// 1-based first level of the current page. It matches the InitializeLevelPlates(1) call in
	/// Start.
	/// </summary>
	private int firstLevelIndex = 1;

	void Start () {
		levelPlates = new LevelPlate[levelPlatesHolder.childCount];
		for (int i = 0; i < levelPlatesHolder.childCount; i++) {
			levelPlates [i] =levelPlatesHolder.GetChild (i).GetComponent<LevelPlate> ();
			AddLevelClickListener (levelPlates [i].GetComponent<Button> (), levelPlates [i]);
		}

		InitializeLevelPlates (1); 
	}

	/// <summary>
	/// Passing lp as a parameter gives each listener its own captured plate. A lambda written
	/// inside the loop would capture the shared loop variable i.
	/// </summary>
	private void AddLevelClickListener(Button btn, LevelPlate lp){
		btn.onClick.AddListener (
			delegate {
				OnLevelClicked(lp);
			});
	}

	// Update is called once per frame
	void Update () {
	
	}

	private void InitializeLevelPlates(int fromLevelIndex){
		for (int i = 0; i < levelPlates.Length; i++) {
			levelPlates[i].Initialize ();
			levelPlates [i].UpdatePlate (i + fromLevelIndex);
		}
	}

	public void OnLevelClicked(LevelPlate lp){
	}

	public void OnBackClicked(){
	}

	/// <summary>
	/// With 6 plates and firstLevelIndex 7, the page moves back to levels 1-6. On the first page
	/// nothing changes.
	/// </summary>
	public void OnPreviusSetClicked(){
		if (firstLevelIndex - levelPlates.Length < 1) {
			return;
		}
		firstLevelIndex-=levelPlates.Length;
		for (int i = 0; i < levelPlates.Length; i++) {
			levelPlates [i].UpdatePlate (i + firstLevelIndex);
		}
	}
		
	public void OnNextSetClicked(){
		firstLevelIndex+=levelPlates.Length;
		for (int i = 0; i < levelPlates.Length; i++) {
			levelPlates [i].UpdatePlate (i + firstLevelIndex);
		}

	}
}
