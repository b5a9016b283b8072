/*
 * Connects the shop UI to the Purchaser found in the scene. The shop button stays hidden until the
 * purchaser reports ready. Purchases show and then close a loading overlay. Closing the shop
 * refreshes lives through the MainMenuController on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurchaseController : MonoBehaviour
{
    public Button btnShop;
    public GameObject panelShop;
    Button btnClose;
    Button btnRestore;
    Purchaser purchaser;
    MainMenuController mainMenuController;

    void Awake()
    {
        // The paths are relative to panelShop. A missing child makes Find return null, and
        // GetComponent then throws.
        btnClose = panelShop.transform.Find("Dialog/Close").GetComponent<Button>();
        btnRestore = panelShop.transform.Find("Dialog/Items/Restore").GetComponent<Button>();
        mainMenuController = GetComponent<MainMenuController>();

        btnRestore.gameObject.SetActive(false);


        purchaser = FindObjectOfType<Purchaser>();
        // These are assignments, not additions, so they replace any handlers another object set on
        // the same Purchaser fields.
        purchaser.onPurchaserReady = OnPurchaserReady;
        purchaser.onPurchaseStarted = OnPurchaseStarted;
        purchaser.onPurchaseFinished = OnPurchaseFinished;

        btnShop.gameObject.SetActive(false);

        btnShop.onClick.AddListener(() =>
        {
                panelShop.SetActive(true);
        });

        btnClose.onClick.AddListener(() =>
        {
             mainMenuController.UpdateLives();
             panelShop.SetActive(false);
        });

        btnRestore.onClick.AddListener(() =>
        {
                OnRestoreClicked();
        });
    }

    void OnPurchaserReady()
    {
        btnShop.gameObject.SetActive(true);
    }

    void OnPurchaseStarted()
    {
        UILoading.Show("loading...");
    }

    /// <summary>
    /// The overlay closes whatever the status is, so a failed purchase clears it too.
    /// </summary>
    void OnPurchaseFinished(bool status)
    {
        UILoading.Close();
    }


    void OnRestoreClicked()
    {
        purchaser.onRestoreFinished = OnRestoreFinished;
        purchaser.RestorePurchases();
    }

    void OnRestoreFinished(bool status)
    {
        UIMessage.Show("Purchases restored!");
    }
}
