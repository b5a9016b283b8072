/*
 * Shows a message at full opacity for a moment, fades it out, then deactivates the object. State
 * goes from READY, which resets alpha and the hold timer, to RUNNING and then STOPPED. Show and
 * OnEnable both return it to READY, so a new message restarts the sequence.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasGroup))]
public class UIMessageController : MonoBehaviour
{
    public Text text;

    private enum State { READY, RUNNING, STOPPED };
    public float animationSpeed = 1f;
    private float stillTime = 1f;
    private State state = State.STOPPED;

    private CanvasGroup canvasGroup;

    void Awake()
    {
        canvasGroup = gameObject.GetComponent<CanvasGroup>();
    }

    void OnEnable()
    {
        state = State.READY;
    }

    public void Show(string message){
        text.text = message;
        gameObject.SetActive(true);
        state = State.READY;
    }

    void Update()
    {
        if (state == State.STOPPED)
        {
            gameObject.SetActive(false);
            return;
        }

        if (state == State.READY)
        {
            //initialize variables            
            canvasGroup.alpha = 1;
            // The hold timer starts at 0.5, half of the alpha just set.
            stillTime = canvasGroup.alpha / 2;
            state = State.RUNNING;
        }

        stillTime = Mathf.Lerp(stillTime, 0, Time.deltaTime * animationSpeed);
        // The timer shrinks by the fraction deltaTime*animationSpeed each frame, so the hold ends
        // at 0.01; at speed 1 and 60 fps that takes about four seconds.
        if (stillTime > 0.01f)
            return;

        canvasGroup.alpha = Mathf.Lerp(canvasGroup.alpha, 0, Time.deltaTime * animationSpeed);
        // Alpha decays the same way and snaps to 0 below 0.01; the STOPPED state then hides the
        // object on the next frame.
        if (canvasGroup.alpha < 0.01f)
        {
            canvasGroup.alpha = 0;
            stillTime = canvasGroup.alpha / 2;
            state = State.STOPPED;
        }
    }
}
