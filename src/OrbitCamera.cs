/*
 * Circles the camera around target at a fixed distance, advancing the yaw on its own every frame
 * and easing the applied angles toward their targets.
 */
using UnityEngine;

public class OrbitCamera : MonoBehaviour 
{
	public Transform target;
	public float distance = 10;
	
	public float xSpeed = 5;
	public float ySpeed = 120;
	
	public float yMinLimit=-20;
	public float yMaxLimit = 80;
	
	public float x=0.0f;
	public float y=0.0f;
	public float smoothX=0.0f;
	public float smoothY=0.0f;

	void Start () {
		
		Vector3 angles = transform.eulerAngles;
		x = angles.y;
		y = angles.x;
		
		if(GetComponent<Rigidbody>())
			GetComponent<Rigidbody>().freezeRotation = true;
	}
	
	void LateUpdate () {
		
		if(target)
		{
			// Yaw grows by xSpeed * 0.02 per frame plus 20 degrees a second; with xSpeed 5 at 50
			// fps that is 0.1 * 50 + 20 = 25 degrees a second.
			x += (xSpeed * 0.02f) + (20 * Time.deltaTime);
			
			smoothX = Mathf.Lerp(smoothX, x, Time.deltaTime * 5f);
			smoothY = Mathf.Lerp(smoothY, y, Time.deltaTime * 5f);
			
			y = ClampAngle(y, yMinLimit, yMaxLimit);
				
			Quaternion rotation = Quaternion.Euler(smoothY, smoothX, 0);
			Vector3 position = rotation * new Vector3(0,0,-distance) + target.position;
			
			transform.rotation = rotation;
			transform.position = position;
		}
	}
	
	static float ClampAngle(float angle,float min,float max){
		if(angle < -360F)
			angle += 360F;
		if(angle > 360F)
			angle -= 360F;
		return Mathf.Clamp(angle,min,max);
	}
}
