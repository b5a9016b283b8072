/*
 * Each LateUpdate puts the camera at a fixed distance behind its target and eases its height and
 * yaw toward set values. It then looks at the target and shifts sideways. The yaw eases toward the
 * fixed yRotationWhileDriving, not the target's heading.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Smooth Follow C#")]
public class SmoothFollow : MonoBehaviour
{
	// VARIABLES

	public Transform target;
	public float distance = 10f;
    public float height = 5f;
    public float heightDamping = 2f;
    public float rotationDamping = 3f;
    public float xDistanceWhileDriving = 1.2f;
    public float yRotationWhileDriving = 11f;

	/**
	 * LATE UPDATE
	 */
	void LateUpdate()
    {
        // Early out if we don't have a target
        if (!target) return;

		float wantedRotationAngle = yRotationWhileDriving;
        float wantedHeight = target.position.y + height;

        float currentRotationAngle = transform.eulerAngles.y;
        float currentHeight = transform.position.y;

        // Damp the rotation around the y-axis
        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
        // The damping scales each frame's lerp fraction. With heightDamping 2 at 60 fps, the
        // height closes about 3% of the remaining gap per frame.
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);
        
        Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

		transform.position = target.position;
        transform.position -= currentRotation * Vector3.forward * distance;
        transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);
		transform.LookAt(target);
		// The shift comes after LookAt, so the rotation is kept and the target sits off-centre.
		transform.position += Vector3.right * xDistanceWhileDriving;
    }
}
