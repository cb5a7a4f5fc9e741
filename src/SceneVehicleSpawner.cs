/*
 * On Start, moves the car picked by the CarIndex preference to the spawner's position and rotation
 * and turns it on.
 */
using UnityEngine;

public class SceneVehicleSpawner : MonoBehaviour
{
	public GameObject[] vehicles;

	void Start() {
		GameObject vehicle = vehicles[PlayerPrefs.GetInt("CarIndex")];
		vehicle.transform.position = transform.position;
		vehicle.transform.rotation = transform.rotation;
		vehicle.SetActive(true);
	}
}
