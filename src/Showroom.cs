/*
 * Keeps one lazily found Showroom; SpawnCar shows only the car at the CarIndex preference's index
 * and hides the rest.
 */
using UnityEngine;

public class Showroom : MonoBehaviour
{
	static Showroom _Instance;

	public static Showroom Instance
	{
		get
		{
			if(_Instance == null)
			{
				_Instance = FindObjectOfType<Showroom>();
			}
			return _Instance;
		}
	}

	public GameObject[] cars;

	public void SpawnCar() {
		int carIndex = PlayerPrefs.GetInt("CarIndex");

		for(int i = 0; i < cars.Length; i++) {
			cars[i].SetActive(i == carIndex);
		}
	}
}
