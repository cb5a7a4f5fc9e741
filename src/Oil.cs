using System.Collections;
using UnityEngine;

public class Oil : MonoBehaviour 
{
	public WheelCollider[] wheelColliders;
	
	private float[] defaultSlips;
	private WheelFrictionCurve[] frictionCurves;
	private RCCSkidmarks skidmarks;
	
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
		defaultSlips = new float[wheelColliders.Length];
		frictionCurves = new WheelFrictionCurve[wheelColliders.Length];
		
		player.GetComponent<Rigidbody>().AddRelativeTorque (Vector3.up * 100000, ForceMode.Acceleration);

		for (int i = 0; i < wheelColliders.Length; i++) {
			defaultSlips[i] = wheelColliders[i].sidewaysFriction.stiffness;
			frictionCurves[i] = wheelColliders[i].sidewaysFriction;
			frictionCurves[i].stiffness = targetSlip;
			wheelColliders[i].sidewaysFriction = frictionCurves[i];
			wheelColliders[i].GetComponent<RCCWheelSkidmarks>().oilMarks = true;
		}
		
		yield return new WaitForSeconds (2f);
		
		for (int i = 0; i < wheelColliders.Length; i++) {
			frictionCurves[i].stiffness = defaultSlips[i];
			wheelColliders[i].sidewaysFriction = frictionCurves[i];
			wheelColliders[i].GetComponent<RCCWheelSkidmarks>().oilMarks = false;
		}
	}
}
