/*
 * Fades a CanvasGroup in each time its GameObject is enabled. Alpha starts at 0.1 and eases toward
 * 1 every frame. On disable it goes back to 0.1, so the next enable fades in again.
 */
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class Fader : MonoBehaviour
{

    public float speed = 6.5f;

    private CanvasGroup canvasGroup;

    bool fadingIn = false;

    void Awake()
    {
        canvasGroup = this.GetComponent<CanvasGroup>();
        canvasGroup.alpha = 0.1f;
    }

    void OnEnable()
    {
        fadingIn = true;
    }


    void OnDisable()
    {
        fadingIn = false;
        canvasGroup.alpha = 0.1f;
    }

    void Update()
    {
        if (!fadingIn)
            return;

        canvasGroup.alpha = Mathf.Lerp(canvasGroup.alpha, 1, Time.deltaTime * speed);

        // Lerp never quite reaches 1, so above 0.9 alpha snaps to full and the fade stops.
        if (canvasGroup.alpha > 0.9f)
        {
            canvasGroup.alpha = 1;
            fadingIn = false;
        }
    }
}
