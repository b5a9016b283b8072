/*
 * Shows an update panel when WebConfigurator reports a new version, listening only while enabled.
 * Start re-applies the static flag so the panel appears again in a later scene. The update button
 * opens the store page; the close button clears the flag and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdateController : MonoBehaviour
{
    /// <summary>
    /// Static so that a report received in one scene still shows the panel after a scene change,
    /// until the player closes it.
    /// </summary>
    public static bool NEW_VERSION_AVAILABLE = false;

    public GameObject updatePanel;
    public Button updateButton;
    public Button closeButton;


    private void OnEnable() {
        WebConfigurator.onUpdateAvailable += OnUpdateAvailable;
    }

    private void OnDisable() {
        WebConfigurator.onUpdateAvailable -= OnUpdateAvailable;
    }
    
    private void Start ()
    {
        updateButton.onClick.AddListener(() => { OnUpdateClicked(); });
        closeButton.onClick.AddListener(() => { OnCloseClicked(); });

        updatePanel.SetActive(NEW_VERSION_AVAILABLE);
    }

    public void OnUpdateClicked()
    {
        Application.OpenURL(GameSettings.storeUrl);
    }

    public void OnCloseClicked()
    {
        NEW_VERSION_AVAILABLE = false;
        updatePanel.SetActive(NEW_VERSION_AVAILABLE);
    }

    public void OnUpdateAvailable(){
        NEW_VERSION_AVAILABLE = true;
        updatePanel.SetActive(NEW_VERSION_AVAILABLE);
    }
}
