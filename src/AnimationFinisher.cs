/*
 * Deactivates the GameObject it sits on whenever DisableMe is called.
 */
using UnityEngine;

public class AnimationFinisher : MonoBehaviour
{

    public void DisableMe()
    {
        gameObject.SetActive(false);
    }
}
