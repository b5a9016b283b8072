using UnityEngine;

public class ItemRotator : MonoBehaviour {

    public float speed = 35;
    
	// Update is called once per frame
	void Update () {
        // speed is in degrees per second around the local up axis.
        transform.Rotate(Vector3.up * Time.deltaTime * speed);
	}
}
