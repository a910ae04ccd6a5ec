/*
 * Keeps a small pool of traffic cars for one road and sends them across it between leftPoint and
 * rightPoint. Awake fills the pool with random car prefabs. Each enable picks a travel side, may
 * switch traffic off, restores the road material and starts the spawning coroutine; OnDisable
 * stops it and hides all cars. The coroutine first places prespawnCarsAmount cars spread along the
 * road, one per frame. After that it releases a free pooled car after each random interval.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TrafficLane : MonoBehaviour {

	[SerializeField]private Transform leftPoint;
	[SerializeField]private Transform rightPoint;
	[SerializeField]private GameObject[] carPrefabs;
	[SerializeField] private int poolSize = 3;
	[SerializeField] private int prespawnCarsAmount = 2;
	[SerializeField]private float intervalTimeBegin = 3f;
	[SerializeField]private float intervalTimeEnd = 5f;
	[SerializeField]private Material emptyRoad;

	private Material defaultRoadMaterial;

	private CachedGameObject[] carsPool;

	private int chosenSide;

	private Transform t;

	private bool prespawnCar;
	private bool coroutineRunning;

	private bool activated = true;

	private int prespawnedCars;

	public void disableSpawning(){
		activated = false;
	}

	public void setEmptyMaterial(){
		setMaterial(emptyRoad);
	}

	private void setMaterial(Material mat){
		// Renderer.materials returns an array, so slot 0 is changed in the array and the array is
		// written back.
		Material[] mats = GetComponent<Renderer>().materials;
		mats[0] = mat;
		GetComponent<Renderer>().materials = mats;
	}
	
	// Use this for initialization
	void Awake () {
		t = transform;
		if(GetComponent<Renderer>() != null){
			defaultRoadMaterial = GetComponent<Renderer>().materials[0];
		}

		carsPool = new CachedGameObject[poolSize];
    	for(int i=0;i<poolSize;i++){
    		GameObject go = Instantiate(carPrefabs[Random.Range(0, carPrefabs.Length)]);
    		CachedGameObject cgo = go.GetComponent<CachedGameObject>();
    		cgo.getGameObject().SetActive(false);
    		carsPool[i] = cgo;
    	}
	}

	void OnEnable(){
		activated = true;
		// Random.Range(0,15) gives 0 to 14, so about one enable in 15 leaves the lane without
		// traffic.
		int random = Random.Range(0, 15);
		if(random==5){
			activated = false;
		}else{
			activated = true;
		}

		prespawnCar = true;

		if(!coroutineRunning){
			coroutineRunning = true;
			StartCoroutine("spawnTrafficCars");
		}
		chosenSide = Random.Range(0, 2);
		if(defaultRoadMaterial!=null && defaultRoadMaterial != GetComponent<Renderer>().materials[0]){
			setMaterial(defaultRoadMaterial);
		}
	}

	void OnDisable(){
		if(coroutineRunning){
			StopCoroutine("spawnTrafficCars");
			coroutineRunning=false;
		}
		despawnAllCars();
	}

	private IEnumerator spawnTrafficCars(){
		if(!coroutineRunning){
			yield break;
		}
		// OnEnable sets prespawnCar before starting this coroutine, so this first delay is skipped
		// there.
		if(poolSize>1 && !prespawnCar){
			yield return new WaitForSeconds(Random.Range(0.1f, 2f));
		}
		while(true){
			yield return new WaitForEndOfFrame();
			// Breaking out leaves coroutineRunning true, so a later OnEnable restarts spawning
			// only after OnDisable has cleared it.
			if(!activated || carsPool.Length==0){
				break;
			}
			CachedGameObject cgo = null;
			// The first inactive car is taken; if every car is out, nothing spawns this round.
			for(int i=0;i<poolSize;i++){
				if(!carsPool[i].getGameObject().activeSelf){
					cgo = carsPool[i];
					break;
				}
			}
			if(cgo!=null){
				if(chosenSide==0){
					cgo.getTransform().position = leftPoint.position;
					if(prespawnCar){
						// The k-th prespawned car is pushed from its start point toward the far
						// end by (2.3k+1) fifths of the centre-to-far-end distance, times a factor
						// from 0.6 to 1.4. With that distance at 10 and a factor of 1, car 0 moves
						// 2 and car 1 moves 6.6.
						cgo.getTransform().position += (prespawnedCars * 2.3f+1f) * Vector3.Distance(rightPoint.position, t.position) / 5f * Random.Range(0.6f, 1.4f) * (rightPoint.position-t.position).normalized;
						prespawnedCars++;
						if(prespawnedCars==prespawnCarsAmount){
							prespawnCar = false;
							prespawnedCars = 0;
						}
					}
					cgo.getTransform().eulerAngles = new Vector3(0f, 0f, 0f);
					cgo.GetComponent<TrafficCar>().setTargetPoint(rightPoint.position);
				}else{
					cgo.getTransform().position = rightPoint.position;
					if(prespawnCar){
						cgo.getTransform().position += (prespawnedCars * 2.3f+1f) * Vector3.Distance(leftPoint.position, t.position) / 5f * Random.Range(0.6f, 1.4f)  * (leftPoint.position-t.position).normalized;
						prespawnedCars++;
						if(prespawnedCars==prespawnCarsAmount){
							prespawnCar = false;
							prespawnedCars = 0;
						}
					}
					// Cars leaving from the right are turned 180 degrees about y to face left.
					cgo.getTransform().eulerAngles = new Vector3(0f, 180f, 0f);
					cgo.GetComponent<TrafficCar>().setTargetPoint(leftPoint.position);
				}
				cgo.getGameObject().SetActive(true);
			}
			// While prespawning, there is no interval, so the next car follows at the end of the
			// next frame.
			if(!prespawnCar){
				yield return new WaitForSeconds(Random.Range(intervalTimeBegin, intervalTimeEnd));
			}
		}
	}

	private void despawnAllCars(){
		if(carsPool == null){
			return;
		}
		foreach(CachedGameObject cgo in carsPool){
			if(cgo!=null){
				cgo.getGameObject().SetActive(false);
			}
		}
	}
}
