/*
 * One upgrade row for a vehicle: a level bar, a buy button and a name. Refresh loads the level for
 * the given vehicle and type from prefs, fills the bar and prices the next level. A click checks
 * money, deducts it, stores level+1, updates the money display through VehicleSelectMenu and
 * refreshes. Refresh must run before a click so that vehicleId and the price are set.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeItem : MonoBehaviour
{

    public static int LEVEL_MAX = 5;
    public static int LEVEL_MIN = 1;
    public static int LEVEL_COST = 1000;

    public enum Upgrade
    {
        ROTATION, SPEED, JUMP
    };

    public Upgrade type;

    [HideInInspector]
    public Scrollbar level;

    [HideInInspector]
    public Button btnUpgrade;

    [HideInInspector]
    public Text levelName;

    private string vehicleId;
    private int currentLevel;
    private int nextLevelCost;

    void Awake()
    {
        // Requires children named Level, Upgrade and Level/Name under this object.
        level = transform.Find("Level").GetComponent<Scrollbar>();

        btnUpgrade = transform.Find("Upgrade").GetComponent<Button>();
        btnUpgrade.onClick.AddListener(() => { OnUpgradeClicked(); });

        levelName = transform.Find("Level/Name").GetComponent<Text>();
        levelName.text = type.ToString();
    }

    private void OnUpgradeClicked()
    {
        // A negative cost is the max-level marker set by Refresh.
        if (nextLevelCost < 0)
        {
            UIMessage.Show("All upgrades done!");
            return;
        }

        int money = PrefsHelper.GetMoney();
        if (money < nextLevelCost)
        {
            UIMessage.Show("No money for upgrade!");
            return;
        }

        PrefsHelper.DeductMoney(nextLevelCost);

        SetLevel(currentLevel + 1);

        FindObjectOfType<VehicleSelectMenu>().UpdateMoney();
        Refresh(vehicleId);
    }

    public void Refresh(string vehicleId)
    {
        this.vehicleId = vehicleId;

        currentLevel = GetLevel();
        // Levels run from 1 to 5; level 2 fills the bar to 0.4.
        float barFillPercentage = currentLevel / (float)LEVEL_MAX;

        // The next level costs (level+1)*1000, so level 2 shows $3000; at level 5, -1 marks that
        // no upgrade is left, and the button is hidden.
        nextLevelCost = currentLevel == LEVEL_MAX ? -1 : (currentLevel + 1) * LEVEL_COST;

        level.size = barFillPercentage;

        if (nextLevelCost < 0)
            btnUpgrade.gameObject.SetActive(false);
        else
        {
            btnUpgrade.gameObject.SetActive(true);
            btnUpgrade.GetComponentInChildren<Text>().text = "$" + nextLevelCost;
        }
    }

    private int GetLevel()
    {
        // The key combines the vehicle id with the enum name and defaults to level 1. The static
        // GetLevel builds the same key, so both must change together. Renaming an enum member
        // loses saved levels.
        return PrefsHelper.GetInt("upgrade_v:" + vehicleId + ":t:" + type.ToString(), LEVEL_MIN);
    }

    private void SetLevel(int value)
    {
        PrefsHelper.SetInt("upgrade_v:" + vehicleId + ":t:" + type.ToString(), value);
    }


    public static int GetLevel(Upgrade type, string vehicleId)
    {
        return PrefsHelper.GetInt("upgrade_v:" + vehicleId + ":t:" + type.ToString(), LEVEL_MIN);
    }
}
