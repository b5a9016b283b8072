/*
 * Shows the upgrade panel only for unlocked vehicles and refreshes each upgrade row with the
 * selected vehicle's id.
 */
using UnityEngine;

public class UpgradesController : MonoBehaviour
{
    public UnlockableItemsRotator rotator;
    public GameObject upgradePanel;

    [HideInInspector]
    public UpgradeItem[] upgradeItems;

    void Awake(){
        rotator.OnItemSelected += OnUnlockableItemSelected;
        // FindObjectsOfType returns only active objects, so the rows must be active when Awake
        // runs.
        upgradeItems = FindObjectsOfType<UpgradeItem>();
    }

    public void OnUnlockableItemSelected(int index, UnlockableItem item)
    {
        if (!item.isUnlocked)
        {
            upgradePanel.SetActive(false);
            return;
        }

        upgradePanel.SetActive(true);
        foreach (UpgradeItem i in upgradeItems)
            i.Refresh(item.id);
    }
}
