/*
 * Shows the saved money and lives count on the main menu; UpdateMoney also plays the cash sound.
 */
using UnityEngine;
using UnityEngine.UI;


public class MainMenuController : MonoBehaviour {
	public Text lblMoney;
	public Text lblLives;

	public int GetMaxIntScore(){
		return 0;
	}

	// Use this for initialization
	void Start () {
		lblMoney.text = "$"+PrefsHelper.GetMoney();
		UpdateLives ();
	}

	public void UpdateMoney(){
		lblMoney.text = "$"+PrefsHelper.GetMoney();

		//play cash sound
		SoundEffects se = FindObjectOfType<SoundEffects> ();
		se.Play (se.cashIn);
	}

	public void UpdateLives(){
		// Buying the lives product adds 3 to the base total from GameController.
		int extraLivesCount = UnlockLives3.IsUnlocked () ? 3 : 0;
		int totalLivesCount = GameController.TOTAL_LIVES + extraLivesCount;
		lblLives.text = ""+totalLivesCount;
	}
}
