/*
 * Non-consumable in-app product for extra lives: Apply saves a PlayerPrefs flag and shows the
 * check mark; the main menu adds 3 lives when IsUnlocked is true.
 */
using UnityEngine;

using UnityEngine.Purchasing;

public class UnlockLives3 : PurchaseItem {

	private const string PREFS_UNLOCKED = "product_lives3_purchased";

	#region implemented abstract members of PurchaseItem

	public override string Id ()
	{
		return "com.ixmelix.streetbikeracing.lives3";
	}

	public override ProductType Type ()
	{
		return ProductType.NonConsumable;
	}

	public override void Apply ()
	{
		Debug.Log ("Product '"+Id()+"' applied.");

		//1. unlock the feature
		PlayerPrefs.SetInt (PREFS_UNLOCKED, 1);

		//2. feedback payment sucess
		lblCheck.SetActive (true);
	}

	#endregion

	#region implemented abstract members of PurchaseItem

	public override bool IsPurchased ()
	{
		return IsUnlocked ();
	}
	#endregion

	public static bool IsUnlocked(){
		// Any positive stored value counts as unlocked; an unset key reads 0.
		return PlayerPrefs.GetInt (PREFS_UNLOCKED, 0) > 0 ? true : false;
	}
}
