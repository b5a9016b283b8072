/*
 * Drives the main menu scene. On start it plays menu music, hides the exit interstitial panel,
 * makes a closed interstitial ad quit the app and randomly shows a more-games bubble. Button
 * handlers open the vehicle-select scene, open external pages, show the gifts panel or quit.
 * Escape closes one open panel per press before falling back to an ad or quitting.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class MainMenu : MonoBehaviour
{

    public static bool IS_MUSIC_ON = false;

    public GiftsPanel giftsPanel;
    public GameObject moreGamesBubble;
    public GameObject exitInterstitial;

    public GameObject updatePanel;
    public GameObject shopPanel;

    void Start()
    {
        // Restores normal time so the menu runs even if an earlier scene left Time.timeScale
        // changed.
        Time.timeScale = 1;
        FindObjectOfType<MusicController>().PlayMenuMusic();

        //Init
        exitInterstitial.gameObject.SetActive(false);

        //Ads
        InterstitialAd.Instance.onInterstitialClosed = OnInterstitialClosed;

        //Randomly show the 'more games' bubble 50% of the time
        bool isPop = Random.Range(0, 100) < 50;
        // The int overload of Random.Range excludes 100, so 50 of its 100 possible values fall
        // below 50.
        moreGamesBubble.SetActive(isPop);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Panels are checked in priority order and each press closes only the first open one;
            // only when none is open does Escape show a ready interstitial, whose close callback
            // quits, or else quit directly.
            if (giftsPanel.gameObject.activeSelf)
                giftsPanel.Close();
            else if (updatePanel.activeSelf)
                updatePanel.SetActive(false);
            else if (shopPanel.activeSelf)
            {
                GetComponent<MainMenuController>().UpdateLives();
                shopPanel.SetActive(false);
            }
            else if (exitInterstitial.gameObject.activeSelf)
                exitInterstitial.gameObject.SetActive(false);
            else if (InterstitialAd.Instance.IsReady())
                InterstitialAd.Instance.ShowAd();
            else
                Application.Quit();
        }
    }


    //click listeners
    public void OnPlayClicked()
    {
        UILoading.Show();
        // The overlay is shown first, and the scene load starts 0.2 seconds later in
        // LoadLevelDelayed.
        StartCoroutine(LoadLevelDelayed());
    }

    public void OnWebClicked()
    {
        Application.OpenURL("http://ixmelix.example?os=android");
    }

    public void OnMoreGamesClicked()
    {
        moreGamesBubble.SetActive(false);
        NativeHandler.ToURL(WebConfigurator.Instance.MoreGamesStoreUrl);
    }

    //call backs
    public void OnInterstitialClosed()
    {
        Application.Quit();
    }


    public void OnGiftsClicked()
    {
        giftsPanel.Show();
    }

    public void GiftConsumed(string message)
    {
        UIMessage.Show(message);
    }

    IEnumerator LoadLevelDelayed()
    {
        yield return new WaitForSeconds(0.2f);
        SceneManager.LoadSceneAsync("vehicle_select");
    }


    public void OnExitClicked()
    {
        if (InterstitialAd.Instance.IsReady())
            InterstitialAd.Instance.ShowAd();
        else
            Application.Quit();
    }

}
