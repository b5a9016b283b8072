/*
 * Drives an item shop screen where the children of itemsHolder form a ring of items that the
 * player steps through, and each shown item is initialised, priced and presented as locked with a
 * buy button or unlocked with a next button. Purchases go through the item's own Purchase and end
 * in a message dialog. Escape closes that dialog or returns to the previous scene, except while
 * the loading dialog is up. Subclasses supply the messages and react to each selection through
 * OnItemSelected, which runs after selectedItem is set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public abstract class ItemSelectController : MonoBehaviour
{
    #region debug
    public bool testClearMoney;
    public bool testAddMoney;
    #endregion
    #region holders
    public Transform itemsHolder;
    private GameObject[] items;
    #endregion
    #region ui
    public Text lblCost;
    public Text lblMoney;
    public Text lblPurchaseMessage;

    public GameObject imgLockpad;
    public GameObject btnBuy;
    public GameObject btnNext;



    public GameObject dialogPurchase;
    public GameObject dialogLoading;
    #endregion
    #region private fields
    private int selectedItemIndex;
    private ItemInfo selectedItem;
    #endregion

    public abstract void OnItemSelected(int itemIndex);
    public abstract string PurchaseSuccessMessage();
    public abstract string PurchaseFailedMessage();

    public ItemInfo GetSelectedItemInfo()
    {
        return selectedItem;
    }

    // Use this for initialization
    void Start () {
        #region debug
        if (testClearMoney)
        {
            PlayerPrefs.DeleteAll();
        }

        if (testAddMoney)
        {
            PrefsHelper.AddMoney(101000);
        }
        #endregion

        dialogLoading.SetActive(false);
        dialogPurchase.SetActive(false);

        // GetItems must run before ShowCurrentItem, which indexes the items array.
        GetItems();
        selectedItemIndex = 0;
        ShowCurrentItem();

        UpdateMoneyLabel();
	}

    private void GetItems()
    {
        items = new GameObject[itemsHolder.childCount];
        for (int i = 0; i < itemsHolder.childCount; i++)
        {
            items[i] = itemsHolder.GetChild(i).gameObject;
        }
    }

    public void OnNextItemClicked()
    {
        // Wraps forward: with 3 items, index 2 goes to 0.
        selectedItemIndex = (selectedItemIndex + 1) % items.Length;
        HideAllItems();
        ShowCurrentItem();
    }

    public void OnPreviousItemClicked()
    {
        // Stepping back from 0 first lifts the index to the item count, so with 3 items 0 becomes
        // 3 and then 2; other indices just drop by one.
        selectedItemIndex = selectedItemIndex - 1 == -1 ? items.Length : selectedItemIndex;
        selectedItemIndex = (selectedItemIndex - 1) % items.Length;

        HideAllItems();
        ShowCurrentItem();
    }

    private void ShowCurrentItem()
    {
        // Init runs on every show, so a flag saved since the last visit is picked up.
        selectedItem = items [selectedItemIndex].GetComponent<ItemInfo>();
        selectedItem.Init();

        lblCost.text = "$" + selectedItem.price;

        if (selectedItem.isUnlocked)
        {
            imgLockpad.SetActive(false);
            btnBuy.SetActive(false);
            btnNext.SetActive(true);
        }
        else
        {
            imgLockpad.SetActive(true);
            btnBuy.SetActive(true);
            btnNext.SetActive(false);
        }

        items [selectedItemIndex].SetActive (true);
        // Called last so overrides can read GetSelectedItemInfo and get this item.
        OnItemSelected(selectedItemIndex);
    }

    private void HideAllItems()
    {
        for (int i = 0; i < items.Length; i++)
        {
            items[i].SetActive(false);
        }
    }

    void Update()
    {
        // While the loading dialog is up Escape is ignored; otherwise it closes the purchase
        // dialog if open, else goes back.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            //if loading dialog is showing
            if (dialogLoading.activeSelf)
                return;
            if (dialogPurchase.activeSelf)
            {
                OnOkClicked();
            }
            else
            {
                OnBackClicked();
            }
        }
    }

    public void OnOkClicked()
    {
        dialogPurchase.SetActive(false);
    }

    public void OnBuyClicked()
	{
        PurchaseItem();
	}

    public virtual void OnNextClicked()
    {
        LoadNextLevel();
    }

    public void OnBackClicked()
    {
        // Loads the scene one build index below the current one.
        Application.LoadLevel(Application.loadedLevel - 1);
    }

    public void PurchaseItem()
	{
        ItemInfo itemInfo = items[selectedItemIndex].GetComponent<ItemInfo>();
        bool success = itemInfo.Purchase();

		//2. show message
		if (success) {
			UpdateMoneyLabel ();

            imgLockpad.SetActive(false);
            lblPurchaseMessage.text = PurchaseSuccessMessage();
            btnBuy.SetActive(false);
            btnNext.SetActive(true);
        } else {
            imgLockpad.SetActive(true);
            lblPurchaseMessage.text = PurchaseFailedMessage();
        }

        // Shown on both outcomes; Escape or OnOkClicked closes it.
        dialogPurchase.SetActive(true);
	}

    public void UpdateMoneyLabel()
    {
        lblMoney.text = "$" + PrefsHelper.GetMoney();
    }

    #region utils
    public void LoadNextLevel()
    {
        // The loading dialog appears at once and, besides covering the wait, makes Update ignore
        // Escape during the 0.5 second delay.
        dialogLoading.gameObject.SetActive(true);
        StartCoroutine(LoadLevelDelayed());
    }

    IEnumerator LoadLevelDelayed()
    {
        yield return new WaitForSeconds(0.5f);
        Application.LoadLevel(Application.loadedLevel + 1);
    }
    #endregion
}
