/*
 * Holds compile-time constants for the app identifier, store page and version number.
 */
using UnityEngine;

public class GameSettings {

	public const string identifier = "com.ixmelix.streetbikeracing";
	public const string storeUrl = "https://play.google.com/store/apps/details?id=com.ixmelix.streetbikeracing";
	public const int version = 4;

}
