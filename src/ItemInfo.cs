/*
 * Base for shop items: Init loads the unlocked flag from PlayerPrefs under the subclass prefix
 * plus id, and Purchase spends money to set that flag.
 */
using UnityEngine;

public abstract class ItemInfo : MonoBehaviour
{
    public string id;
    public int price;
    public bool isUnlocked;

    public virtual void Init()
    {
        if (isUnlocked) return;

        int unlocked = PlayerPrefs.GetInt(ItemPrefsPrefix() + id, 0);
        isUnlocked = unlocked == 1 ? true : false;
    }

	public bool Purchase(){
		int money = PrefsHelper.GetMoney ();
		// A price equal to the balance succeeds: price 500 with 500 money unlocks the item and
		// leaves 0.
		if (price > money) {
			return false;
		} else {
			//1. unlock item
			PlayerPrefs.SetInt (ItemPrefsPrefix() + id, 1);

			//2. deduct money
			PrefsHelper.SetMoney (money - price);

			isUnlocked = true;

			return true;
		}
	}

    public abstract string ItemPrefsPrefix();
}
