/*
 * Static front for UIMessageController: Awake caches the controller on messageObject so any script
 * can call UIMessage.Show.
 */
using UnityEngine;

public class UIMessage : MonoBehaviour
{
    public static UIMessageController messageController;

    public GameObject messageObject;

    void Awake()
    {
        messageController = messageObject.GetComponent<UIMessageController>();
    }

    public static void Show(string message)
    {
        messageController.Show(message);
    }
}
