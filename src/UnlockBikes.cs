/*
 * Non-consumable in-app product that unlocks bikes: Apply stores a PlayerPrefs flag and shows the
 * check mark, and IsPurchased reads that flag back.
 */
using UnityEngine;

using UnityEngine.Purchasing;

public class UnlockBikes : PurchaseItem {

	private const string PREFS_UNLOCKED = "product_bikes_purchased";

	#region implemented abstract members of PurchaseItem

	public override string Id ()
	{
		return "com.ixmelix.streetbikeracing.bikes_unlocked";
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
