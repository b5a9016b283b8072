using UnityEngine;

public class VehicleRotator : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Turns 35 degrees per second around the local up axis, independent of frame rate.
		transform.Rotate (Vector3.up * Time.deltaTime * 35);
	}
}
