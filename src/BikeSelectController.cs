/*
 * Bike shop screen: each selection goes into the static index and is saved as the current bike,
 * with bike-specific purchase messages.
 */
using UnityEngine;

public class BikeSelectController : ItemSelectController {
    public static int SELECTED_VEHICLE_INDEX = 0;

    public override void OnItemSelected(int itemIndex)
    {
        SELECTED_VEHICLE_INDEX = itemIndex;
        LevelPrefsHelper.SetCurrentBike(SELECTED_VEHICLE_INDEX);
    }

    public override string PurchaseSuccessMessage()
    {
        return "Bike purchased!";
    }

    public override string PurchaseFailedMessage()
    {
        return "No money for this bike!";
    }

    /// <summary>
    /// Next returns to the previous scene rather than loading the next one.
    /// </summary>
    public override void OnNextClicked()
    {
        OnBackClicked();
    }

}
