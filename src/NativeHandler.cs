/*
 * Passes ad and share requests to an Android Java class and holds one pending ad-break callback.
 * Each break method stores the caller's callback and passes its break setting from WebConfigurator
 * to ShowAd. ShowAd either asks for a native interstitial or calls the callback at once. Otherwise
 * SendCallback runs the callback later: from a failed native call, from OnInterstitialClosed or
 * from OnAdsNotReady. Only one callback is held, so a new break replaces one still waiting.
 */
using UnityEngine;
using System;

public class NativeHandler : MonoBehaviour
{
    public const bool DEBUG = false;
    public const bool USE_TIME_CONTROL = false;
    public const float NEXT_AD_TIME = 40; //seconds
    public delegate void AdBreakCallback();
    static DateTime _lastAdTime = new DateTime();

    static AdBreakCallback _adBreakCallback;

    public enum Break
    {
        MENU,
        GAME_ENTER,
        GAME,
        GAME_EXIT,
        MENU_EXIT
    }

    /// <summary>
    /// If creating the Java class or the call throws, the message is logged and the pending
    /// callback is sent, so the caller does not wait forever.
    /// </summary>
    public static void ShowInterstitial()
    {
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.ixmelix.unity.NativeHandler");
            if (jc != null)
            {
                jc.CallStatic("showInterstitial");
            }
        }
        catch (Exception e)
        {
            Debug.LogWarning(e.Message);
            SendCallback();
        }
    }



    public static void ToURL(string url)
    {
        Application.OpenURL(url);
    }

    public static void ShareThisGame()
    {
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.ixmelix.unity.NativeHandler");
            if (jc != null)
            {
                jc.CallStatic("shareThisGame");
            }
        }
        catch (Exception e)
        {
            Debug.LogWarning(e.Message);
            SendCallback();
        }
    }

    public static void OnMenuBreak(AdBreakCallback callback)
    {
        Log("OnMenuBreak");
        _adBreakCallback = callback;
        ShowAd(WebConfigurator.Instance.menuBreak);
    }

    public static void OnGameEnter(AdBreakCallback callback)
    {
        Log("OnGameEnter");

        _adBreakCallback = callback;
        ShowAd(WebConfigurator.Instance.gameEnterBreak);
    }

    public static void OnGameBreak(AdBreakCallback callback)
    {
        Log("OnGameBreak");
        
        _adBreakCallback = callback;
        ShowAd(WebConfigurator.Instance.gameBreak);
    }

    public static void OnGameExit(AdBreakCallback callback)
    {
        Log("OnGameExit");

        _adBreakCallback = callback;
        ShowAd(WebConfigurator.Instance.gameExitBreak);
    }

    public static void OnMenuExit(AdBreakCallback callback)
    {
        Log("OnMenuExit");

        _adBreakCallback = callback;
        ShowAd(WebConfigurator.Instance.menuExitBreak);
    }

    /// <summary>
    /// A failure here sends no callback, so a pending ad break stays pending.
    /// </summary>
    public static void ShowRewardedAd()
    {
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.ixmelix.unity.NativeHandler");
            if (jc != null)
            {
                jc.CallStatic("showRewardedAd");
            }
        }
        catch (Exception e)
        {
            Debug.LogError("ShowRewardedAd error: " + e.Message);
        }
    }

    /// <summary>
    /// breakType is WebConfigurator's value for that break. Any value above zero, such as 1, asks
    /// for an interstitial. Zero or less skips the ad and calls the callback right away.
    /// </summary>
    static void ShowAd(int breakType)
    {
        if (IsTimeOK())
        {
            if (breakType > 0)
            {
                ShowInterstitial();
            }
            else
            {
                Log("adBreak disabled");
                SendCallback();
            }
        }
        else
        {
            Log("adBreak called too soon");
            SendCallback();
        }
    }

    /// <summary>
    /// Both end a break the same way a skipped ad does: the stored callback runs once and is
    /// cleared.
    /// </summary>
    public void OnInterstitialClosed()
    {
        SendCallback();
    }

    public void OnAdsNotReady()
    {
        SendCallback();
    }

    public static void SendCallback()
    {
        if (_adBreakCallback == null)
        {
            Log("callback method not set");
            return;
        }
        // Cleared before it runs, so a later SendCallback does not repeat a finished break.
        AdBreakCallback callback = _adBreakCallback;
        _adBreakCallback = null;
        callback();
    }

    static bool IsTimeOK()
    {
        return true;
    }

    static void Log(string message)
    {
        if(DEBUG)
        {
            Debug.LogWarning("NativeHandler: " + message);
        }   
    }
}
