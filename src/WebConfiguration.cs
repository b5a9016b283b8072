/*
 * Holds the server's ad and version settings in a form JsonUtility can serialize. Create returns
 * defaults that the downloaded JSON then overwrites field by field. The break fields hold one of
 * the AD_ constants.
 */
using System;
using UnityEngine;

[Serializable]
public class WebConfiguration
{
    public static bool IS_LOADED;
    public static int AD_DISABLED = 0;
    public static int AD_ADMOB = 1;
    public static int AD_FACEBOOK = 2;
    public static int AD_IXMELIX = 3;
    public static int AD_UNITY = 4;

    public int menuBreak;
    public int gameEnterBreak;
    public int gameBreak;
    public int gameExitBreak;
    public int menuExitBreak;
    public string bannerAd;
    public string bannerAdStoreId;
    public string interstitialAd;
    public string interstitialAdStoreId;
    public string moreGamesStoreId;
    public int currentVersion;
    public string videoUrl;

    public static WebConfiguration Create()
    {
        var conf = new WebConfiguration();
        IS_LOADED = false;

        // These defaults stay for any field the JSON leaves out, because FromJsonOverwrite only
        // changes the fields present in the JSON.
        conf.menuBreak = AD_DISABLED;
        conf.gameEnterBreak = AD_ADMOB;
        conf.gameBreak = AD_ADMOB;
        conf.gameExitBreak = AD_ADMOB;
        conf.menuExitBreak = AD_DISABLED;
        conf.currentVersion = 0;

        return conf;
    }
}
