/*
 * Wraps Unity PlayerPrefs with typed getters and setters, money helpers and per-vehicle upgrade
 * keys. Every method that writes calls PlayerPrefs.Save right away, so each change is written out
 * at once. Missing keys return the given default, or 0 for money.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class PrefsHelper {

	public enum ToggleOption {
		STEERING
	}

	public const string PREFS_GAME_STARTING 	= "game_starting_count";

	public const string PREFS_MONEY 			= "player_money";
	public const string PREFS_MUSIC 			= "player_music";
	public const string PREFS_OVERTAKES 		= "highscore_overtakes";
	public const string PREFS_RATING_REQUIRED 	= "prefs_rating_required";

	public static int GetMoney() {
		return PlayerPrefs.GetInt(PREFS_MONEY, 0);
	}
	public static void SetMoney(int money) {
		PlayerPrefs.SetInt (PREFS_MONEY, money);
		PlayerPrefs.Save ();
	}
	public static void AddMoney(int money) {
		int currentMoney = PlayerPrefs.GetInt (PREFS_MONEY, 0);
		PlayerPrefs.SetInt (PREFS_MONEY, currentMoney + money);
		PlayerPrefs.Save ();
	}
	/// <summary>
	/// Does not check the balance; OnContinueFromCheckpointClicked compares money with the cost
	/// before calling.
	/// </summary>
	public static void DeductMoney(int money) {
		int currentMoney = PlayerPrefs.GetInt (PREFS_MONEY, 0);
		PlayerPrefs.SetInt (PREFS_MONEY, currentMoney - money);
		PlayerPrefs.Save ();
	}

	public static int GetInt(string name, int defaultValue) {
		return PlayerPrefs.GetInt(name, defaultValue);
	}
	public static void SetInt(string name, int count) {
		PlayerPrefs.SetInt (name, count);
		PlayerPrefs.Save ();
	}
	/// <summary>
	/// Stores true as 1 and false as 0 in an int key.
	/// </summary>
	public static void SetBool(string name, bool isActive) {
		int countActive = isActive ? 1 : 0;
		PlayerPrefs.SetInt (name, countActive);
		PlayerPrefs.Save ();
	}
	/// <summary>
	/// -1 marks an absent key and returns the default; any stored value other than 1 reads as
	/// false.
	/// </summary>
	public static bool GetBool(string name, bool defaultValue) {
		int isActive = PlayerPrefs.GetInt(name, -1);
		if (isActive == -1) {
			return defaultValue;
		}
		return isActive == 1;
	}

	public static float GetFloat(string name, float defaultValue) {
		return PlayerPrefs.GetFloat(name, defaultValue);
	}

	public static void SetFloat(string name, float value) {
		PlayerPrefs.SetFloat (name, value);
		PlayerPrefs.Save ();
	}

	public static void SetString(string name, string value) {
		PlayerPrefs.SetString (name, value);
		PlayerPrefs.Save ();
	}
	public static string GetString(string name, string defaultValue) {
		return PlayerPrefs.GetString (name, defaultValue);
	}

	/// <summary>
	/// Builds a key such as "vehicle=bike_1:upgrade=JUMP" from the vehicle id and upgrade name.
	/// </summary>
	public static int GetUpgradeLevel(string vehicle, string upgradeName, int defaultValue) {
		return PrefsHelper.GetInt (
			"vehicle=" + vehicle + 
			":upgrade=" + upgradeName, defaultValue); 
	}

	public static void SetUpgradeLevel(string vehicle, string upgradeName, int value) {
		PrefsHelper.SetInt (
			"vehicle=" + vehicle + 
			":upgrade=" + upgradeName, 
			value); 
	}

	/// <summary>
	/// Writes only when value is at least the stored max, a missing max counting as 0: stored 10
	/// gives false for 7 and true for 10 or 12.
	/// </summary>
	public static bool SetMaxInt(string maxName, int value) {
		int max = PrefsHelper.GetInt (maxName, 0);
		if (max > value) {
			return false;
		}
		PrefsHelper.SetInt (maxName, value);
		return true;
	}

	/// <summary>
	/// Increments and saves the launch counter; the first launch returns 1.
	/// </summary>
	public static int RegisterAppStart() {
		int totalAppStarts = PlayerPrefs.GetInt ("app_start_count", 0);
		totalAppStarts++;
		PlayerPrefs.SetInt ("app_start_count", totalAppStarts);
		PlayerPrefs.Save ();
		return totalAppStarts;
	}
}
