/*
 * Keeps a fixed pool of credit pickups, created hidden under this object on Start, and hides them
 * again on reset or once they drift too far from the player. A coroutine checks the pool every 0.3
 * seconds. The player is read only for active pickups, so setPlayer must be called before any
 * pickup is shown.
 */
using UnityEngine;
using System.Collections;

public class CreditsObjectsSpawner : MonoBehaviour {

	[SerializeField]
	private GameObject creditPrefab;

	private CachedGameObject[] creditsPool;

	private Player player;

	private int spawnedLanes = 0;
	private int spawnedCredits = 0;

	[SerializeField]
	private int creditsPer100Lanes = 20;

	[SerializeField]
	private float creditDespawnDistance = 10;

	[SerializeField]
	private int poolSize = 40;
	
	public void setPlayer(Player p){
		player = p;
	}

	void Start () {
		
		creditsPool = new CachedGameObject[poolSize];

		for(int i = 0; i < poolSize; ++i) {
			CachedGameObject credit = Instantiate(creditPrefab).GetComponent<CachedGameObject>();
			credit.getTransform().parent = transform;
			credit.getGameObject().SetActive(false);
			creditsPool[i] = credit;
		}

		StartCoroutine("checkDespawn");
	}

	public void spawnedLane(EnvironmentPart part) {
	}

	public void resetedGame() {
		foreach(CachedGameObject cred in creditsPool) {
			cred.getGameObject().SetActive(false);
		}
	}

	private Vector3 getNonCollidingPosition(Vector3 defaultPos) {
		Vector3 pos = new Vector3(defaultPos.x, defaultPos.y, defaultPos.z);
		do {
			pos.z += Random.Range(-30f, 30f);
		} while(Physics.OverlapSphere(pos + new Vector3(0, 1, 0), 0.5f).Length > 0);
		return pos;
	}

	private CachedGameObject getCreditFromPool() {
		CachedGameObject result = null;
		for(int i = 0; i < creditsPool.Length; ++i) {
			// Returns the first hidden pickup, or null when all are in use.
			if(creditsPool[i] != null && ! creditsPool[i].getGameObject().activeSelf) {
				result = creditsPool[i];
				break;
			}
		}
		return result;
	}

	private IEnumerator checkDespawn() {
		while(true) {
			checkForCreditsDespawn();
			yield return new WaitForSeconds(0.3f);
		}
	}

	private void checkForCreditsDespawn() {
		foreach(CachedGameObject cred in creditsPool) {
			if(cred.getGameObject().activeSelf) {
				// Only the x axis counts: a pickup is hidden when its x exceeds the player's x by
				// more than creditDespawnDistance, 10 units by default.
				if(cred.getTransform().position.x - player.getTransform().position.x > creditDespawnDistance) {
					cred.getGameObject().SetActive(false);
				}
			}
		}
	}
}
