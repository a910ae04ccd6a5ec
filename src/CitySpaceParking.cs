/*
 * Fills a lot with parked cars. Awake spawns a random count of them, from minCars to maxCars
 * inclusive, each from a random prefab. It parents them under this object and stops the movement
 * of any that carry a TrafficCar. setCars then places the same cars on distinct parking spaces,
 * and each later OnEnable reshuffles them.
 */
using UnityEngine;
using System.Collections.Generic;

public class CitySpaceParking : MonoBehaviour {

	[SerializeField]
	private GameObject[] parkingSpaces;
	
	[SerializeField]
	private GameObject[] carPrefabs;

	private CachedGameObject[] carsPool;

	[SerializeField]
	private int minCars = 1;

	[SerializeField]
	private int maxCars = 5;
	
	void Awake () {
		// Range on ints excludes the upper bound, hence maxCars + 1.
		int carsAmount = Random.Range(minCars, maxCars + 1);
		carsPool = new CachedGameObject[carsAmount];
		for(int i = 0; i < carsAmount; ++i) {
			carsPool[i] = Instantiate(carPrefabs[Random.Range(0, carPrefabs.Length)]).GetComponent<CachedGameObject>();
			TrafficCar car = carsPool[i].GetComponent<TrafficCar>();
			if(car != null) {
				// Faces each traffic car one of two opposite ways, 0 or 180 degrees.
				carsPool[i].getTransform().localEulerAngles = new Vector3(0, Random.Range(0, 2) * 180, 0);
				car.disableCarMovement();
			}
			carsPool[i].getTransform().parent = transform;
		}
		setCars();
	}

	void OnEnable () {
		if(carsPool != null) {
			setCars();
		}
	}

	private void setCars() {
		List<int> restricted = new List<int>();
		for(int i = 0; i < carsPool.Length; ++i) {
			int randomNumber = getRandomNumber(0, parkingSpaces.Length, restricted);
			carsPool[i].getTransform().position = getSpacePoint(randomNumber);
			restricted.Add(randomNumber);
		}
	}

	private int getRandomNumber(int min, int max, List<int> restricted) {
		int result = 0;
		// Redraws until the space is not yet taken, so this needs at least as many spaces as cars.
		do {
			result = Random.Range(min, max);
		} while(restricted.Contains(result));
		return result;
	}

	private Vector3 getSpacePoint(int spaceNumber) {
		return parkingSpaces[spaceNumber].transform.position;
	}
}
