/*
 * Runs the vehicle selection screen around an UnlockableItemsRotator. Each selection updates the
 * cost, buy and next controls, and buying unlocks the vehicle with the player's coins. Next and
 * Previous load neighbouring scenes by build index after a short delay behind the loading overlay,
 * and Escape goes back. UpdateMoney refreshes the coin label and plays a cash sound; UpgradeItem
 * calls it too.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class VehicleSelectMenu : MonoBehaviour
{
    public UnlockableItemsRotator rotator;

    public Text lblCost;
    public GameObject panelCost;
    public GameObject btnBuy;

    public Text lblMoney;
    public GameObject btnNext;

    private UnlockableItem selectedVehicle;

    void Start()
    {
        rotator.OnItemSelected += OnUnlockableItemSelected;
        // Subscribing before this first call lets the first vehicle fill in the UI.
        rotator.ShowCurrentItem();
    }

    //This is called when a new vehicle is selected through the rotator
    public void OnUnlockableItemSelected(int index, UnlockableItem item)
    {
        selectedVehicle = item;

        UpdateUI("" + selectedVehicle.cost, selectedVehicle.isUnlocked);
    }

    public void OnPurchaseClicked()
    {
        int money = PrefsHelper.GetMoney();

        if (money < selectedVehicle.cost)
        {
            UIMessage.Show("Not enough money!");
            return;
        }

        selectedVehicle.Unlock();
        PrefsHelper.DeductMoney(selectedVehicle.cost);
        UIMessage.Show("Item purchased!");

        UpdateMoney();

        // Showing the item again raises OnItemSelected, so both this menu and UpgradesController
        // pick up the unlocked state.
        rotator.ShowCurrentItem();
    }

    public void OnNextClicked()
    {
        UILoading.Show();
        // Scenes are chosen by build order, so the build list must place the next screen right
        // after this one.
        StartCoroutine(LoadLevelDelayed(SceneManager.GetActiveScene().buildIndex + 1));
    }

    public void OnPreviousClicked()
    {
        UILoading.Show();
        StartCoroutine(LoadLevelDelayed(SceneManager.GetActiveScene().buildIndex - 1));
    }

    IEnumerator LoadLevelDelayed(int scene)
    {
        yield return new WaitForSeconds(0.2f);
        SceneManager.LoadScene(scene);
    }

    public void OnPurchaseDialogCloseClicked()
    {
        // The conditional operator binds more loosely than +, so this passes "-" for an unlocked
        // vehicle and otherwise the cost as text.
        UpdateUI(selectedVehicle.isUnlocked ? "-" : "" + selectedVehicle.cost, selectedVehicle.isUnlocked);
    }


    //Updates the bottom UI elements - cost/buy/next and coins text
    private void UpdateUI(string currentVehicleCost, bool vehicleUnlocked)
    {
        lblCost.text = currentVehicleCost;
        // The cost panel and buy button show only for locked vehicles, and the next button only
        // for unlocked ones.
        panelCost.SetActive(!vehicleUnlocked);

        btnBuy.SetActive(!vehicleUnlocked);
        btnNext.SetActive(vehicleUnlocked);

        lblMoney.text = "" + PrefsHelper.GetMoney();
    }

    public void UpdateMoney()
    {
        lblMoney.text = "" + PrefsHelper.GetMoney();

        // Requires a SoundEffects object in the scene.
        SoundEffects se = FindObjectOfType<SoundEffects>();
        se.Play(se.cashIn);
    }

    public void OnMoreGamesClicked()
    {
        NativeHandler.ToURL(WebConfigurator.Instance.MoreGamesStoreUrl);
    }

    void Update(){
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnPreviousClicked();
        }

        //CONTROLS FOR TESTING

        //m - add money
        if (Input.GetKeyDown(KeyCode.M))
            PrefsHelper.AddMoney(10000);

        //d - delete everything
        if (Input.GetKeyDown(KeyCode.D))
            PlayerPrefs.DeleteAll();
    }
}
