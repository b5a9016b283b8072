/*
 * Tracks whether one purchasable item is unlocked, using id as a PlayerPrefs key whose value 1
 * means unlocked.
 */
using UnityEngine;

public class UnlockableItem : MonoBehaviour
{

    public string id;
    public int cost;

    public bool isUnlocked = false;

    public void Init()
    {
        if (isUnlocked)
            return;

        // When UnlockBikes reports everything unlocked, this item's key is written first, so the
        // read below returns 1.
        if (UnlockBikes.IsUnlocked())
        {
            Unlock();
        }

        int unlocked = PlayerPrefs.GetInt(id, 0);
        isUnlocked = unlocked == 1 ? true : false;
    }

    public void Unlock()
    {
        PlayerPrefs.SetInt(id, 1);
        PlayerPrefs.Save();
        isUnlocked = true;
    }
}
