/*
 * Spins a carousel of UnlockableItem children and shows one at a time. Awake collects the children
 * in hierarchy order. The next and previous handlers move a wrapping index, hide every item and
 * show the chosen one. Showing an item reloads its unlock state and raises OnItemSelected with the
 * index and item for menu listeners.
 */
using UnityEngine;

public class UnlockableItemsRotator : MonoBehaviour
{
    public delegate void OnUnlockableItemSelected(int index, UnlockableItem unlockableItem);
    public event OnUnlockableItemSelected OnItemSelected;

    [HideInInspector]
    public UnlockableItem[] items;

    public float speed = 35;

    private int selectedItemIndex;

    private UnlockableItem selectedItem;

    void Awake()
    {
        GetItems();
    }

    private void GetItems()
    {
        // Child order sets item order; a child without an UnlockableItem leaves a null entry.
        items = new UnlockableItem[transform.childCount];
        for (int i = 0; i < transform.childCount; i++)
            items[i] = transform.GetChild(i).gameObject.GetComponent<UnlockableItem>();
    }

    void Update()
    {
        // Turns speed degrees per second about the local Y axis.
        transform.Rotate(Vector3.up * Time.deltaTime * speed);
    }

    public void OnNextItemClicked()
    {
        // With 3 items, index 2 wraps to 0; at least one item is needed because the length is the
        // divisor.
        selectedItemIndex = (selectedItemIndex + 1) % items.Length;
        HideAllItems();
        ShowCurrentItem();
    }

    public void OnPreviousItemClicked()
    {
        // C# % keeps the sign, so 0 is first raised to items.Length; with 3 items, 0 becomes 3 and
        // then (3-1)%3 gives 2.
        selectedItemIndex = selectedItemIndex - 1 == -1 ? items.Length : selectedItemIndex;
        selectedItemIndex = (selectedItemIndex - 1) % items.Length;
        HideAllItems();
        ShowCurrentItem();
    }


    private void HideAllItems()
    {
        for (int i = 0; i < items.Length; i++)
            items[i].gameObject.SetActive(false);
    }

    public void ShowCurrentItem()
    {
        selectedItem = items[selectedItemIndex].GetComponent<UnlockableItem>();
        // Init runs before the event, so listeners read the current isUnlocked value.
        selectedItem.Init();

        items[selectedItemIndex].gameObject.SetActive(true);

        if (OnItemSelected != null)
            OnItemSelected(selectedItemIndex, items[selectedItemIndex]);
        else
            Log.i("rotator event listener not set!");
    }

    public UnlockableItem GetCurrentItem()
    {
        return items[selectedItemIndex];
    }
}
