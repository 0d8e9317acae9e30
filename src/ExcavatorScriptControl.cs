/*
 * Switches the vehicle between driving and digging by enabling one child control script at a time.
 * Start disables both and freezes rotation, SwitchToExcavator enables digging, and DrivingMode
 * unfreezes the rigidbody, enables CanControlScript and calls its ForceStart.
 */
using UnityEngine;

public class ExcavatorScriptControl : MonoBehaviour {


	CanControlScript DrivingControls;
	ExcavatorOperationScript ExcavatorControls;

	// Use this for initialization
	void Start () {

		DrivingControls   = gameObject.GetComponentInChildren<CanControlScript>();
		ExcavatorControls = gameObject.GetComponentInChildren<ExcavatorOperationScript>();

		ExcavatorControls.enabled = false;
		DrivingControls.enabled   = false;

		gameObject.rigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezeRotationY;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SwitchToExcavator(){
		DrivingControls.enabled   = false;
		ExcavatorControls.enabled = true;
	}

	public void DrivingMode(){
	
		// None also releases any position constraints, not only rotation.
		gameObject.rigidbody.constraints = RigidbodyConstraints.None;
		ExcavatorControls.enabled = false;
		DrivingControls.enabled = true;
		DrivingControls.ForceStart();
	}
}
