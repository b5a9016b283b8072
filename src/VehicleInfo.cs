using UnityEngine;

public class VehicleInfo : ItemInfo
{
    /// <summary>
    /// Read at index level. Level 1 costs 5000 to upgrade and level 4 costs 8000. At level 5 there
    /// is no entry and the cost reads -1.
    /// </summary>
    int[] WEAPON_UPGRADES_COST = new int[] {0, 5000, 6000, 7000, 8000 };

    public override string ItemPrefsPrefix()
    {
        return "vehicle_id_";
    }

    public int GetWeaponLevel()
    {
        // The key looks like "vehicle_id_weapon_level_a" for id "a". It defaults to level 1.
        return PlayerPrefs.GetInt(ItemPrefsPrefix() + PREFS_WEAPON_LEVEL + id, 1);
    }

    /// <summary>
    /// -1 means no further upgrade. RefreshWeaponLevel shows it as "MAX".
    /// </summary>
    public int GetWeaponUpgradeCost()
    {
        int level = GetWeaponLevel();
        if (level < WEAPON_UPGRADES_COST.Length)
        {
            return WEAPON_UPGRADES_COST[level];
        }
        return -1;
    }

    /// <summary>
    /// Same balance rule as Purchase: a cost equal to the balance is allowed.
    /// </summary>
    public bool UpgradeWeaponLevel()
    {
        int money = PrefsHelper.GetMoney();
        int cost = GetWeaponUpgradeCost();


        if (cost > money)
        {
            return false;
        }
        else
        {
            //1. upgrade weapon level
            int level = GetWeaponLevel();
            PlayerPrefs.SetInt(ItemPrefsPrefix() + PREFS_WEAPON_LEVEL + id, level + 1);
            //2. deduct money
            PrefsHelper.SetMoney(money - cost);
            return true;
        }
    }

    private static string PREFS_WEAPON_LEVEL = "weapon_level_";
}
