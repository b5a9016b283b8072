/*
 * Darkens this object's Light at scene start when the shared static night flag or the test toggle
 * is on.
 */
using UnityEngine;

public class AmbientController : MonoBehaviour {

    public static bool IS_NIGHT = false;
    public bool testNightMode;
    public Light mainLight;


    void Awake()
    {
        mainLight = transform.GetComponent<Light>();
    }

    // Use this for initialization
    void Start ()
	{
		if (IS_NIGHT || testNightMode)
		{
			mainLight.intensity = 0f;
		}
	}
}
