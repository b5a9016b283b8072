/*
 * Static wrappers over PlayerPrefs for money, booleans, app starts, the chosen bike, level locks,
 * stars and times, sound, steering, high score and rating, each under a fixed string key. Money,
 * generic ints and bools, the app start count, the current bike and the high score are written to
 * disk right away. The level, sound, steering, time and rating setters only set the value and rely
 * on a later Save call.
 */
using UnityEngine;

public class LevelPrefsHelper {

	public enum ToggleOption{ STEERING };

	public const string PREFS_GAME_STARTING = "game_starting_count";
	public const string PREFS_MONEY = "player_money";
	public const string PREFS_MUSIC = "player_music";
	public const string PREFS_OVERTAKES = "highscore_overtakes";
	public const string PREFS_RATING_REQUIRED = "prefs_rating_required";

	#region Money
	public static int GetMoney(){
		return PlayerPrefs.GetInt (PREFS_MONEY,0);
	}

	public static void SetMoney(int money){
		PlayerPrefs.SetInt (PREFS_MONEY,money);
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Read-modify-write on the stored balance; a key never set counts as 0, so adding 100 to a new
	/// profile stores 100.
	/// </summary>
	public static void AddMoney(int money){
		int currentMoney = PlayerPrefs.GetInt (PREFS_MONEY,0);
		PlayerPrefs.SetInt (PREFS_MONEY,currentMoney + money);
		PlayerPrefs.Save ();
	}

	public static void DeductMoney(int money){
		int currentMoney = PlayerPrefs.GetInt (PREFS_MONEY,0);
		PlayerPrefs.SetInt (PREFS_MONEY,currentMoney - money);
		PlayerPrefs.Save ();
	}

	public static int GetInt(string name, int defaultValue){
		return PlayerPrefs.GetInt (name, defaultValue);
	}

	public static void  SetInt(string name, int count){
		PlayerPrefs.SetInt (name, count);
		PlayerPrefs.Save ();
	}

	public static void SetBool(string name, bool isActive){
        int activeInt = isActive ? 1 : 0;
		PlayerPrefs.SetInt (name, activeInt);
		PlayerPrefs.Save ();
	}

	public static bool GetBool(string name, bool defaultValue){
		// -1 marks a missing key: stored 1 gives true, any other stored value false, and only an
		// absent key returns defaultValue.
		int isActiveInt = PlayerPrefs.GetInt (name, -1);
		if (isActiveInt == -1) {
			return defaultValue;
		} else {
			return isActiveInt == 1;
		}
	}

	#endregion

	#region Level Info

	public static int RegisterAppStart(){
		// Increments and returns the count, so the first launch returns 1.
		int startsSoFar = PlayerPrefs.GetInt ("app_start_count", 0);
		startsSoFar+=1;
		PlayerPrefs.SetInt ("app_start_count", startsSoFar);
		PlayerPrefs.Save ();
		return startsSoFar;
	}

	public static void SetCurrentBike(int index){
		PlayerPrefs.SetInt ("current_bike", index);
		PlayerPrefs.Save ();
	}

	public static int getCurrentBike(){
		return PlayerPrefs.GetInt ("current_bike", 0);
	}

	/// <summary>
	/// Unlock and stars are keyed by index, so level 3 uses level_3 and level_stars_3.
	/// </summary>
	public static void UnlockLevel(int index){
		PlayerPrefs.SetInt ("level_"+index, 1);
	}

	public static bool IsLevelUnlocked(int index){
		return 1 == PlayerPrefs.GetInt ("level_"+index, 0);
	}

	public static void SetLevelStars(int levelIndex, int starsCount){
		PlayerPrefs.SetInt ("level_stars_"+levelIndex, starsCount);
	}

	public static int GetLevelStars(int levelIndex){
		return PlayerPrefs.GetInt ("level_stars_"+levelIndex, 0);
	}

	#endregion

	#region Sound Prefs

	/// <summary>
	/// Sound and music default to on when never set.
	/// </summary>
	public static bool IsSoundOn(){
		return PlayerPrefs.GetInt ("is_sound_on", 1) == 1;
	}

	public static void SetSoundOn(bool status){
        int soundOn = status ? 1 : 0;
		PlayerPrefs.SetInt ("is_sound_on", soundOn);
	}

	public static bool IsMusicOn(){
		return PlayerPrefs.GetInt ("is_music_on", 1) == 1;
	}

	public static void SetMusicOn(bool status){
        int musicOn = status ? 1 : 0;
		PlayerPrefs.SetInt ("is_music_on", musicOn);
	}

	public static void SetSteeringTypeIndex(int index){
		PlayerPrefs.SetInt ("steering_type", index);
	}

	public static int GetSteeringTypeIndex(){
		// Steering type defaults to index 1 when unset.
		return PlayerPrefs.GetInt ("steering_type", 1);
	}

	#endregion

	public static void Save(){
		PlayerPrefs.Save ();
	}

	public static void SetHighScore(int score){
		PlayerPrefs.SetInt ("high_score", score);
		PlayerPrefs.Save ();
	}

	public static int GetHighScore(){
		return PlayerPrefs.GetInt ("high_score", 0);
	}

	public static void SetLevelTime(int levelIndex, int seconds){
		PlayerPrefs.SetInt ("level_time_"+levelIndex, seconds);
	}

	public static int GetLevelTime(int levelIndex){
		// -1 means no time has been recorded for that level.
		return PlayerPrefs.GetInt ("level_time_"+levelIndex, -1);
	}

	/*
	* Rating
	*/
	public static void SetRated(){
		PlayerPrefs.SetInt ("game_rated",  1);
	}

	/// <summary>
	/// Only a stored 1 counts as rated.
	/// </summary>
	public static bool IsRated(){
		return 1 == PlayerPrefs.GetInt ("game_rated", 0);
	}
}
