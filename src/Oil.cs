/*
 * Makes the Player-tagged vehicle skid when any collider on the Vehicle layer enters this trigger.
 * It spins the body and drops every wheel's sideways stiffness to targetSlip for two seconds, with
 * oil skidmarks turned on. A counter lets overlapping hits share one set of saved stiffness
 * values, which are restored only when the last hit ends.
 */
using System.Collections;
using UnityEngine;

public class Oil : MonoBehaviour 
{
	public WheelCollider[] wheelColliders;
	
	private float[] defaultSlips;
	private WheelFrictionCurve[] frictionCurves;
	private RCCSkidmarks skidmarks;
	private int slips;
	
	public float targetSlip = .25f;

	void Start () {
	}
	
	void OnTriggerEnter (Collider col) {
		if (col.gameObject.layer != LayerMask.NameToLayer ("Vehicle"))
			return;
		
		StartCoroutine ("Slip");
	}
	
	IEnumerator Slip () {
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		wheelColliders = player.GetComponentsInChildren<WheelCollider> ();
		// Default stiffness is captured only on the first overlapping slip; later ones would
		// otherwise save the already lowered value.
		if (slips++ == 0)
			defaultSlips = new float[wheelColliders.Length];
		frictionCurves = new WheelFrictionCurve[wheelColliders.Length];
		
		player.GetComponent<Rigidbody>().AddRelativeTorque (Vector3.up * 100000, ForceMode.Acceleration);

		for (int i = 0; i < wheelColliders.Length; i++) {
			if (slips == 1)
				defaultSlips[i] = wheelColliders[i].sidewaysFriction.stiffness;
			frictionCurves[i] = wheelColliders[i].sidewaysFriction;
			frictionCurves[i].stiffness = targetSlip;
			wheelColliders[i].sidewaysFriction = frictionCurves[i];
			wheelColliders[i].GetComponent<RCCWheelSkidmarks>().oilMarks = true;
		}
		
		yield return new WaitForSeconds (2f);
		if (--slips > 0)
			yield break;
		
		for (int i = 0; i < wheelColliders.Length; i++) {
			frictionCurves[i].stiffness = defaultSlips[i];
			wheelColliders[i].sidewaysFriction = frictionCurves[i];
			wheelColliders[i].GetComponent<RCCWheelSkidmarks>().oilMarks = false;
		}
	}
}
