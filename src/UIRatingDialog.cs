/*
 * Rating prompt shown while PREFS_RATING_REQUIRED is true, which is the default. Rating grants 500
 * coins and opens the store page. Rating or closing both clear the flag, so later Starts keep the
 * prompt hidden.
 */
using UnityEngine;

public class UIRatingDialog : MonoBehaviour
{
    void Start()
    {
        gameObject.SetActive(PrefsHelper.GetBool(PrefsHelper.PREFS_RATING_REQUIRED, true));
    }

    public void OnRateClicked()
    {
        PrefsHelper.AddMoney(500);
        NativeHandler.ToURL(GameSettings.storeUrl);
        FindObjectOfType<MainMenuController>().UpdateMoney();
        OnCloseClicked();
    }

    public void OnCloseClicked()
    {
        gameObject.SetActive(false);
        SetRated();
    }

    private void SetRated()
    {
        PrefsHelper.SetBool(PrefsHelper.PREFS_RATING_REQUIRED, false);
    }
}
