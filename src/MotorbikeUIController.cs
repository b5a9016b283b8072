/*
 * Holds control flags set by UI button events; throttle and brake take the pressed state, while
 * each lean direction has separate press and release handlers.
 */
using UnityEngine;

public class MotorbikeUIController : MonoBehaviour {

	public bool accelerate;
	public bool brake;
	public bool left;
	public bool right;

	public void OnThrottlePressed(bool pressed){
		accelerate = pressed;
	}
	public void OnBrakePressed(bool pressed){
		brake = pressed;
	}
	public void OnLeanLeftPressed(){
		left = true;
	}
	public void OnLeanLeftReleased(){
		left = false;
	}

	public void OnLeanRightPressed(){
		right = true;
	}
	public void OnLeanRightReleased(){
		right = false;
	}
}
