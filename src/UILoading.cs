/*
 * Gives static access to one loading overlay. Awake copies the assigned panel and its first child
 * Text into static fields, so Show and Close work from any script, but only after an instance has
 * awoken.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILoading : MonoBehaviour
{
    public static GameObject loadingPanel;
    public static Text loadingText;

    public GameObject loadingGameObject;

    void Awake()
    {
        loadingPanel = loadingGameObject;
        loadingText = loadingPanel.GetComponentInChildren<Text>();
    }

    public static void Show(string message = "loading...")
    {
        loadingText.text = message;
        loadingPanel.gameObject.SetActive(true);
    }

    public static void Close()
    {
        loadingPanel.gameObject.SetActive(false);
    }
}
