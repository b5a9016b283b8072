/*
 * Subscribes to the rotator's selection event before asking it to show the current item, so the
 * first shown vehicle's index and id are recorded statically too.
 */
using UnityEngine;

public class VehicleSelection : MonoBehaviour {
	public static string SELECTED_VEHICLE_ID; 
	public static int SELECTED_VEHICLE_INDEX = 0;


	// Use this for initialization
	void Start () {
		UnlockableItemsRotator rotator = GameObject.FindObjectOfType<UnlockableItemsRotator> ();
		rotator.OnItemSelected += OnVehicleSelected;

		rotator.ShowCurrentItem ();
	}


	public void OnVehicleSelected(int index, UnlockableItem item){
		SELECTED_VEHICLE_INDEX = index;
		SELECTED_VEHICLE_ID = item.id;
		Log.i ("vehicle selected: " + item.id);
	}
}
