/*
 * Lets the player pick a steering mode from toggles, each paired with an Option value, and stores
 * the choice as an int in prefs. Enabling the object checks the toggle for the saved mode. Save
 * writes the mode of the first checked toggle, and the static Load lets other code read it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISteeringOption : MonoBehaviour
{
    private const string PREFS_UI_STEERING = "prefs_steering";

    [System.Serializable]
    public struct OptionToggle
    {
        public Toggle toggle;
        public Option option;
    }

    public OptionToggle[] toggles;

    void OnEnable()
    {
        Init();
    }

    internal void Init()
    {
        Option option = Load();

        for (int i = 0; i < (toggles.Length); i++)
        {
            if (toggles[i].option == option)
                toggles[i].toggle.isOn = true;
            else
                toggles[i].toggle.isOn = false;
        }
    }

    internal int GetActiveToggleId()
    {
        for (int i = 0; i < (toggles.Length); i++)
            if (toggles[i].toggle.isOn)
                return (int)toggles[i].option;

        // If no toggle is on, TILTING is the fallback.
        return (int)Option.TILTING;
    }

    public void Save(){
      int toggleId = GetActiveToggleId();
      PrefsHelper.SetInt(PREFS_UI_STEERING, toggleId);
    }

    public static Option Load()
    {
        return (Option)PrefsHelper.GetInt(PREFS_UI_STEERING, (int)Option.TILTING);
    }

    /// <summary>
    /// Saved by their int value, so reordering members changes what stored settings mean; TILTING
    /// is 0 and the default.
    /// </summary>
    public enum Option
    {
        TILTING, ARROWS
    }
}
