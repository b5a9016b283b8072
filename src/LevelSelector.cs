/*
 * Runs the level selection screen. It pages the LevelPlate children through totalLevelsCount
 * levels, stores the clicked unlocked level in SELECTED_LEVEL_INDEX and loads the "game" scene on
 * Play. firstLevelIndex is the level on the first plate and moves by whole pages. Each refresh
 * re-initializes and redraws every plate, which also clears any highlight.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class LevelSelector : MonoBehaviour
{
    /// <summary>
    /// -1 means no level is chosen. The field is static, so the value stays set when scenes load.
    /// </summary>
    public static int SELECTED_LEVEL_INDEX = -1;
    public Transform levelPlatesHolder;
    public int totalLevelsCount = 30;

    LevelPlate[] levelPlates;
    int firstLevelIndex = 0;
    int totalSetsCount;

    // Use this for initialization
    void Start()
    {
        // Level 0 is unlocked on every start, so at least one level can always be picked.
        LevelPrefsHelper.UnlockLevel(0);
        LevelPrefsHelper.Save();
        levelPlates = new LevelPlate[levelPlatesHolder.childCount];
        // Rounded up: with 30 levels and 8 plates this gives 4 sets, the last one partly filled.
        totalSetsCount = (totalLevelsCount + levelPlates.Length - 1) / levelPlates.Length;

        for (int i = 0; i < levelPlatesHolder.childCount; ++i)
        {
            levelPlates[i] = levelPlatesHolder.GetChild(i).GetComponent<LevelPlate>();
            // A separate method gives each lambda its own lp. A lambda written in the loop would
            // capture the shared loop variable i.
            AddLevelClickListener(levelPlates[i].GetComponent<Button>(), levelPlates[i]);
        }
        UpdateLevelPlates(0);
    }
    
    void AddLevelClickListener(Button btn, LevelPlate lp)
    {
        btn.onClick.AddListener(() => { OnLevelClicked(lp); });
    }

    void UpdateLevelPlates(int fromLevelIndex)
    {
        for (int i = 0; i < levelPlates.Length; ++i)
        {
            levelPlates[i].Initialize();
            int levelIndex = i + fromLevelIndex;
            levelPlates[i].UpdatePlate(levelIndex);
        }
    }

    public void OnLevelClicked(LevelPlate lp)
    {
        if(!LevelPrefsHelper.IsLevelUnlocked(lp.levelIndex))
        {
            UIMessage.Show("Level locked!");
            return;
        }

        Log.i("selected level: " + lp.levelIndex +", "+lp.labelLevel);
        SELECTED_LEVEL_INDEX = lp.levelIndex;
        // The redraw clears the earlier highlight before this plate's highlight is turned on.
        UpdateLevelPlates(firstLevelIndex);
        lp.highlight.gameObject.SetActive(true);
    }

    public void OnPreviusSetClicked()
    {
        // On the first page, firstLevelIndex 0 minus the plate count is negative, so Previous does
        // nothing.
        if ((firstLevelIndex-levelPlates.Length) < 0)
        {
            return;
        }

        firstLevelIndex -= levelPlates.Length;
        UpdateLevelPlates(firstLevelIndex);
    }

    public void OnNextSetClicked()
    {
        // With 6 plates and 5 sets, firstLevelIndex 24 gives (24 + 6) / 6 = 5, so moving past the
        // last set is refused.
        if((firstLevelIndex + levelPlates.Length) / levelPlates.Length >= totalSetsCount)
        {
            return;
        }

        firstLevelIndex += levelPlates.Length;
        UpdateLevelPlates(firstLevelIndex);
    }
    
    public void OnBackClicked()
    {
        SELECTED_LEVEL_INDEX = -1;
        UILoading.Show("loading...");
        // Returns to the scene one place before the current one in build order.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex - 1);
    }

    public void OnPlayClicked()
    {
        if (SELECTED_LEVEL_INDEX < 0)
        {
            UIMessage.Show("Select level!");
            return;
        }

        StartCoroutine(LoadLevel());
    }

    IEnumerator LoadLevel()
    {
        UILoading.Show("loading...");
        // The short wait lets the loading overlay draw before the scene load starts.
        yield return new WaitForSeconds(0.2f);
        SceneManager.LoadSceneAsync("game");
    }

    
}
