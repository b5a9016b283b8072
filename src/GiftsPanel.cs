/*
 * Shows a gifts panel whose buttons send the player out of the app to a YouTube page, then pay
 * coins when the app regains focus. Each Reward method records the coin amount and sets
 * rewardingActive before leaving the app. OnApplicationFocus then calls ConsumeReward, which adds
 * the coins, asks MainMenu to show a message and MainMenuController to refresh the money display.
 * The subscription reward also stores a prefs flag that disables its button from then on.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftsPanel : MonoBehaviour
{

    public Button btnSubscribe;

    /// <summary>
    /// Prefs key for the one-time subscription flag; changing the string would make players who
    /// already claimed it eligible again.
    /// </summary>
    private static string PREFS_YOUTUBE_SUBSCRIPTION = "youtube_supscription_awarded";

    private int rewardCoins = 0;
    private bool rewardingActive = false;

    public void Show()
    {
        RefreshPanelUI();
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    private void RefreshPanelUI()
    {
        if (PrefsHelper.GetBool(PREFS_YOUTUBE_SUBSCRIPTION, false))
            btnSubscribe.interactable = false;
        else
            btnSubscribe.interactable = true;
    }


    public void RewardYoutubeSubscription(int coins)
    {
        Log.i("opening a reward: " + coins);

        rewardingActive = true;
        rewardCoins = coins;

        // The flag is written before the page opens, so the button is disabled at the next refresh
        // even if the reward is never consumed.
        PrefsHelper.SetBool(PREFS_YOUTUBE_SUBSCRIPTION, true);

        Application.OpenURL("https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID?sub_confirmation=1");
    }

    public void RewardYoutube(int coins)
    {
        Log.i("opening a reward: " + coins);

        rewardingActive = true;
        rewardCoins = coins;

        // Unlike the subscription reward, no flag is stored here, so this reward can be claimed
        // again and again.
        NativeHandler.ToURL(WebConfigurator.Instance.VideoUrl);
    }

    void OnApplicationFocus(bool focusStatus)
    {
        Log.i("getting focus");

        // Only a regained focus with a pending reward pays out, so losing focus grants nothing;
        // clearing rewardingActive afterwards stops a second payment.
        if (focusStatus && rewardingActive)
        {
            ConsumeReward();

            rewardingActive = false;
            RefreshPanelUI();
        }
    }

    private void ConsumeReward()
    {
        Log.i("consuming a reward: " + rewardCoins);

        PrefsHelper.AddMoney(rewardCoins);
        FindObjectOfType<MainMenu>().GiftConsumed("Congrats! You claimed " + rewardCoins + " coins!");
        FindObjectOfType<MainMenuController>().UpdateMoney();

        rewardCoins = 0;
    }

}
