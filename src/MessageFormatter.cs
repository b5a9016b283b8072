/*
 * Formats seconds as zero-padded minutes:seconds, so 125 gives 02:05 and 600 gives 10:00; minutes
 * are not wrapped into hours.
 */
using UnityEngine;

public class MessageFormatter {
	public static string FormatLevelTime(int seconds){
		int minutes =  seconds / 60;
		int secondsInMinute = seconds % 60;
		string minutesText = string.Empty;
		string secondsText = string.Empty;

		if (minutes < 10) {
			minutesText = "0"+minutes;
		} else {
			minutesText = string.Empty + minutes;
		}

		if (secondsInMinute < 10) {
			secondsText = "0"+secondsInMinute;
		} else {
			secondsText = string.Empty + secondsInMinute;
		}

		return minutesText + ":" + secondsText;
	}
}
