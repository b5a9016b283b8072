/*
 * Vehicle shop built on ItemSelectController that also shows and upgrades the selected car's
 * weapon level and asks for night or day before loading the next scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class VehicleSelectController : ItemSelectController {
    public static int SELECTED_VEHICLE_INDEX = 0;

    public Slider sliderWeaponLevel;
    public Text lblUpgradeCost;

    public GameObject dialogNightDay;

    public override void OnItemSelected(int itemIndex)
    {
        SELECTED_VEHICLE_INDEX = itemIndex;
        RefreshWeaponLevel();
    }

    public override string PurchaseSuccessMessage()
    {
        return "Car purchased!";
    }

    public override string PurchaseFailedMessage()
    {
        return "No money for new car!";
    }

    public void OnCustomNextClicked()
    {
        dialogNightDay.SetActive(true);
    }

    /// <summary>
    /// Sets the static night flag that AmbientController reads at the next scene's start, then
    /// loads that scene via the base OnNextClicked.
    /// </summary>
    public void OnNightDayClicked(bool IsNight)
    {
        AmbientController.IS_NIGHT = IsNight;
        OnNextClicked();
    }

    public void OnWeaponUpgradeClicked()
    {
        VehicleInfo vehicleInfo = (VehicleInfo)GetSelectedItemInfo();
        int weaponLevel = vehicleInfo.GetWeaponLevel();
        // Level 5 has no entry in VehicleInfo's cost table, so no upgrade is attempted there.
        if (weaponLevel == 5) return;
        bool success = vehicleInfo.UpgradeWeaponLevel();

        //2. show message
        if (success)
        {
            UpdateMoneyLabel();
            lblPurchaseMessage.text = "Weapon upgraded!";
        }
        else
        {
            lblPurchaseMessage.text = "No money for upgrade!";
        }
            

        RefreshWeaponLevel();
        dialogPurchase.SetActive(true);
    }

    private void RefreshWeaponLevel()
    {
        VehicleInfo vehicleInfo = (VehicleInfo)GetSelectedItemInfo();
        sliderWeaponLevel.value = vehicleInfo.GetWeaponLevel();
        // At the top level the cost reads -1 and the label shows MAX.
        lblUpgradeCost.text = vehicleInfo.GetWeaponUpgradeCost() != -1 ? "" + vehicleInfo.GetWeaponUpgradeCost() : "MAX";
    }

}
