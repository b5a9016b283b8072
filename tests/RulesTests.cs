/*
 * Calls the prefs helpers, the formatter, item purchase, the JSON helper and the web configuration
 * defaults directly, with no scene navigation, on the fixture's fresh saved data.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The rules under the jobs: saved values, formatting, item purchase, JSON.</summary>
public class RulesTests : Player
{
    [Fact]
    public void PrefsKeepTheirRules()
    {
        // A key that was never set returns the default given.
        Assert.True(PrefsHelper.GetBool("never_set", true));
        Assert.False(LevelPrefsHelper.GetBool("never_set", false));
        PrefsHelper.SetBool("flag", false);
        Assert.False(PrefsHelper.GetBool("flag", true));

        // SetMaxInt returns true when the value is at least the stored one: 10 on an empty key is
        // true, 5 is false, and 10 again is true; the stored value stays 10.
        Assert.True(PrefsHelper.SetMaxInt("best", 10));
        Assert.False(PrefsHelper.SetMaxInt("best", 5));
        Assert.True(PrefsHelper.SetMaxInt("best", 10));
        Assert.Equal(10, PrefsHelper.GetInt("best", 0));

        PrefsHelper.AddMoney(100);
        PrefsHelper.DeductMoney(300);
        // Money can go below zero, 100 minus 300 giving -200, and LevelPrefsHelper reads the same
        // balance.
        Assert.Equal(-200, LevelPrefsHelper.GetMoney());
        // An unplayed level has time -1 and is locked.
        Assert.Equal(-1, LevelPrefsHelper.GetLevelTime(3));
        Assert.False(LevelPrefsHelper.IsLevelUnlocked(3));
    }

    [Fact]
    public void LevelTimeIsPaddedAndMinutesGoPastAnHour()
    {
        Assert.Equal("00:00", MessageFormatter.FormatLevelTime(0));
        Assert.Equal("02:05", MessageFormatter.FormatLevelTime(125));
        // 125 s is 2 min 5 s; 3700 s is 61 min 40 s, since minutes do not roll over into hours.
        Assert.Equal("61:40", MessageFormatter.FormatLevelTime(3700));
    }

    [Fact]
    public void AnItemCostingTheWholeBalanceIsBoughtAndATooDearOneChangesNothing()
    {
        // The component is created on a bare GameObject with no scene loaded.
        BikeInfo bike = new GameObject("bike", typeof(BikeInfo)).GetComponent<BikeInfo>();
        bike.id = "racer";
        bike.price = 3000;
        PrefsHelper.SetMoney(2999);
        // Being one short makes the purchase fail and leaves both the balance and the lock
        // unchanged.
        Assert.False(bike.Purchase());
        Assert.Equal(2999, PrefsHelper.GetMoney());
        Assert.False(bike.isUnlocked);

        PrefsHelper.SetMoney(3000);
        Assert.True(bike.Purchase());
        Assert.Equal(0, PrefsHelper.GetMoney());
        bike.isUnlocked = false;
        // Init reads the unlock back from saved data, which overrides the flag that was cleared in
        // memory.
        bike.Init();
        Assert.True(bike.isUnlocked);
    }

    /// <summary>
    /// Serializable, so that JsonUtility-based helpers can read and write its public fields.
    /// </summary>
    [Serializable]
    public class Entry { public string name; public int score; }

    [Fact]
    public void JsonArraysGoToTextAndBack()
    {
        Assert.Equal(new[] { 1, 2, 3 }, JsonHelper.getJsonArray<int>("[1, 2, 3]"));
        string json = JsonHelper.arrayToJson(new[] { new Entry { name = "a", score = 5 } });
        // arrayToJson wraps the array, so the text from the first '[' to the last ']' inclusive,
        // of length last minus first plus 1, is cut out for getJsonArray.
        Entry[] back = JsonHelper.getJsonArray<Entry>(json.Substring(json.IndexOf('['), json.LastIndexOf(']') - json.IndexOf('[') + 1));
        Assert.Equal("a", back[0].name);
        Assert.Equal(5, back[0].score);
    }

    [Fact]
    public void APartialWebConfigurationKeepsTheDefaults()
    {
        WebConfiguration configuration = WebConfiguration.Create();
        // FromJsonOverwrite only sets the keys present in the text; every other field keeps its
        // value from Create, and videoUrl stays null.
        JsonUtility.FromJsonOverwrite("{\"menuBreak\": 3, \"bannerAd\": \"b.jpg\"}", configuration);
        Assert.Equal(3, configuration.menuBreak);
        Assert.Equal(WebConfiguration.AD_ADMOB, configuration.gameEnterBreak);
        Assert.Equal(WebConfiguration.AD_DISABLED, configuration.menuExitBreak);
        Assert.Equal("b.jpg", configuration.bannerAd);
        Assert.Null(configuration.videoUrl);
    }
}
