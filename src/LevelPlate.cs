/*
 * Fills one level button in the level selector. Initialize finds the labels, three stars, the
 * disabled overlay and the highlight by child name. UpdatePlate fills them from LevelPrefsHelper
 * for one level index. Initialize must run first, because UpdatePlate uses the references it sets.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelPlate : MonoBehaviour
{
    public Image[] stars;
    public Text labelLevel;
    public Text labelTime;
    public Transform panelDisabled;
    public Transform highlight;

    public int levelIndex;

    // Use this for initialization
    void Start()
    {
    }

    public void Initialize()
    {
        labelLevel = transform.Find("Level").GetComponent<Text>();
        labelTime = transform.Find("Time").GetComponent<Text>();

        // Star Images
        stars = new Image[3];
        for (int i = 0; i < stars.Length; ++i)
        {
            stars[i] = transform.Find("Star" + (i + 1)).GetComponent<Image>();
        }

        panelDisabled = transform.Find("disabled");
        highlight = transform.Find("Highlight");
    }

    public void UpdatePlate(int levelIndex)
    {
        this.levelIndex = levelIndex;
        // Levels are zero-based in code and one-based on screen, so index 0 shows "1".
        labelLevel.text = "" + (levelIndex + 1);

        int level_stars = LevelPrefsHelper.GetLevelStars(levelIndex);
        bool unlocked = LevelPrefsHelper.IsLevelUnlocked(levelIndex);
        int level_time = LevelPrefsHelper.GetLevelTime(levelIndex);

        // A negative stored time means no time is recorded, and the label shows dashes.
        if(level_time < 0)
        {
            labelTime.text = "--:--";
        } else
        {
            labelTime.text = MessageFormatter.FormatLevelTime(level_time);
        }

        for (int i = 0; i < stars.Length; ++i)
        {
            // Make golden
            if (i + 1 <= level_stars)
            {
                stars[i].color = new Color(1, 0.843f, 0.000f);
            }
            else // Make gray
            {
                stars[i].color = new Color(1, 1, 1);
            }
        }

        highlight.gameObject.SetActive(false);
        panelDisabled.gameObject.SetActive(!unlocked);
    }
}
