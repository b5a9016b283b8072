/*
 * Hides this object, or disables its Animator, whenever another caller invokes either method.
 */
using UnityEngine;

public class DeactivateMe : MonoBehaviour {

	public void Deactivate() {
		gameObject.SetActive (false);
	}

	public void StopAnimation() {
		Animator animator = gameObject.GetComponent<Animator>();

		animator.enabled = false;
	}
}
