/*
 * Prefixes messages with TAG for the Unity console; i logs only while isDebug is set, while e and
 * w always log.
 */
using UnityEngine;

public class Log
{
    public static string TAG = "";
    public static bool isDebug = false;

    public static void i(string message)
    {
        if (isDebug) Debug.Log(TAG + message);
    }
    public static void e(string message)
    {
        Debug.LogError(TAG + message);
    }

    public static void w(string message)
    {
        Debug.LogWarning(TAG + message);
    }
}
