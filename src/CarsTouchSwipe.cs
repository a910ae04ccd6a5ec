/*
 * Runs a car-selection carousel by sliding this object's local x so the selected car, spaced
 * spaceBetweenCars apart, sits in view. Arrow keys, touch drags or a slowing random spin drive it.
 * Unlock state lives in PlayerPrefs under unlockedCar_ keys, and every change of selection
 * re-reads it to show either the play button or the price label. A spin hides uiObjectsToLock,
 * lands on a number drawn in advance, unlocks that car if needed with a particle burst, then
 * restores each object's saved active state.
 */
using UnityEngine;
using System.Collections;

public class CarsTouchSwipe : MonoBehaviour {
    
	[SerializeField]
	private float spaceBetweenCars = 10;

	[SerializeField]
	private ParticleSystem unlockedNewParticle;

	[SerializeField]
	private Color lockedColor;

	[SerializeField]
	private GameObject playButton;

	[SerializeField]
	private UILabel unlockText;

	[SerializeField]
	private GameObject[] cars;

	[SerializeField]
	public int[] carPrices;

	[SerializeField]
	private GameObject[] uiObjectsToLock;

	/// <summary>
	/// Target local x of this object; the selected car rests at selectedCar * spaceBetweenCars.
	/// </summary>
	private float currentX;

	private int selectedCar;
	
	private int carsAmount;

	private bool randomizing;

	private float currentInterval;
	private float minSwitchInterval = 0.005f;
	private float maxSwitchInterval = 0.25f;
	private int randomizedCarNumber = -1;
	private float lastSwitchTime;
	private bool [] lastObjsStates;


	void Start () {
		lastObjsStates = new bool[uiObjectsToLock.Length];
		// Must run before applyLockedColors so that on a first run car 0 already counts as
		// unlocked.
		firstLaunch();
		// The object's own Transform is in the result, hence the minus one; objects nested under a
		// car would also be counted.
		carsAmount = GetComponentsInChildren<Transform>().Length - 1;
		selectedCar = PlayerPrefs.GetInt("pickedCarNumber");
		// Starts past the last car so the row glides into place: with 5 cars 10 apart and car 2
		// saved, x eases from 50 toward 20.
		currentX = carsAmount * spaceBetweenCars;
		applyLockedColors();
		handlePlayButtonState();

	}

	void OnEnable() {
		// On the first enable this runs before Start, while selectedCar is still 0.
		handlePlayButtonState();
	}

	public int getSelectedCarNumber() {
		return selectedCar;
	}

	Vector2 deltaMove;
	Vector2 lastPos;
	bool moving = false;

	void Update () {

		if(randomizing) {
			if(Time.time - lastSwitchTime >= currentInterval) {
				// The wait shrinks by a tenth at each switch (0.25, 0.225, 0.2025…) and drops
				// below 0.005 on the 38th switch, where the spin lands on randomizedCarNumber.
				currentInterval -= currentInterval / 10f;
				++selectedCar;
				if(selectedCar > carsAmount - 1) {
					selectedCar = 0;
				}
				if(currentInterval < minSwitchInterval) {
					selectedCar = randomizedCarNumber;
					stopRandom();
				}
				currentX = spaceBetweenCars * selectedCar;
				Vector3 pos = transform.localPosition;
				pos.x = currentX;
				transform.localPosition = pos;
				lastSwitchTime = Time.time;
			}
		} else {
			if(Input.GetKeyDown(KeyCode.LeftArrow)) {
				--selectedCar;
				// currentX moves even when the clamp keeps selectedCar in range, so pressing past
				// either end nudges the row and the easing below pulls it back.
				currentX -= spaceBetweenCars;
				selectedCar = Mathf.Clamp(selectedCar, 0, carsAmount - 1);
				handlePlayButtonState();
			} else if(Input.GetKeyDown(KeyCode.RightArrow)) {
				++selectedCar;
				currentX += spaceBetweenCars;
				selectedCar = Mathf.Clamp(selectedCar, 0, carsAmount - 1);
				handlePlayButtonState();
			}
			
			Vector3 pos = transform.localPosition;
			pos.x = currentX;
			transform.localPosition = pos;

			foreach (Touch touch in Input.touches) {
		
				switch(touch.phase) {
					case TouchPhase.Began :
						deltaMove = new Vector2(0, 0);
						lastPos = touch.position;
						// Pauses the easing below while the finger is down; ended clears it.
						moving = true;
						break;
					case TouchPhase.Moved :
						deltaMove = touch.position - lastPos;
						lastPos = touch.position;
						moved();
						break;
					case TouchPhase.Ended :
						ended();
						break;
				}
			}
			// Each frame covers 20 * deltaTime of the remaining gap to the selected slot, and
			// stops within 0.01.
			if(!moving && Mathf.Abs(selectedCar * spaceBetweenCars - currentX) > 0.01) {
				currentX += (selectedCar * spaceBetweenCars - currentX) * Time.deltaTime * 20;
				pos = transform.localPosition;
				pos.x = currentX;
				transform.localPosition = pos;
				if(Mathf.Abs(selectedCar * spaceBetweenCars - currentX) < 0.01f) {
					moving = false;
				}
			}
		}
	}

	void moved() {
		// Converts finger pixels to units: a 100-pixel drag shifts the row by 0.5.
		currentX += deltaMove.x * 0.005f;
		Vector3 pos = transform.localPosition;
		pos.x = currentX;
		transform.localPosition = pos;
	}

	void ended() {

		// A drag more than half a unit away from the resting spot moves one car in that direction;
		// smaller drags snap back.
		if(currentX - selectedCar * spaceBetweenCars > 0.5f) {
			++selectedCar;
		} else if(currentX - selectedCar * spaceBetweenCars < -0.5f) {
			--selectedCar;
		}

		moving = false;

		selectedCar = Mathf.Clamp(selectedCar, 0, carsAmount - 1);
		handlePlayButtonState();

	}

	private void handlePlayButtonState() {
		if(isCarUnlocked(selectedCar)) {
			playButton.SetActive(true);
			unlockText.gameObject.SetActive(false);
		} else {
			playButton.SetActive(false);
			// carPrices is indexed by car number, so it needs an entry for every car.
			unlockText.text = carPrices[selectedCar] + "c";
			unlockText.gameObject.SetActive(true);
		}
	}

	private bool isCarUnlocked(int number) {
		// A missing key reads as 0, so any car never written here counts as locked.
		if(PlayerPrefs.GetInt("unlockedCar_" + number) == 0) {
			return false;
		}
		return true;
	}

	private void applyLockedColors() {
		for(int i = 0; i < carsAmount; ++i) {
			if(isCarUnlocked(i)) {
				cars[i].GetComponent<Renderer>().materials[0].SetColor("_Color", Color.white);
			} else {
				cars[i].GetComponent<Renderer>().materials[0].SetColor("_Color", lockedColor);
			}
		}
	}

	public void unlockSelectedCar() {
		PlayerPrefs.SetInt("unlockedCar_" + selectedCar, 1);
		applyLockedColors();
		handlePlayButtonState();
	}

	public void unlockSelectedCarWithAnim() {
		unlockSelectedCar();
		StartCoroutine("playAnim");
	}

	public void unlockRandomCar() {
		startRandom();
	}

	private void startRandom() {
		randomizing = true;
		// Backdating the last switch makes the first step happen on the next Update.
		lastSwitchTime = Time.time - maxSwitchInterval;
		currentInterval = maxSwitchInterval;
		randomizedCarNumber = UnityEngine.Random.Range(0, carsAmount);
		for(int i = 0; i < uiObjectsToLock.Length; ++i) {
			lastObjsStates[i] = uiObjectsToLock[i].activeSelf;
			uiObjectsToLock[i].SetActive(false);
		}
	}

	private void stopRandom() {
		randomizing = false;
		if(!isCarUnlocked(selectedCar)) {
			StartCoroutine("unlockNewCar");	
		} else {
			for(int i = 0; i < uiObjectsToLock.Length; ++i) {
				uiObjectsToLock[i].SetActive(lastObjsStates[i]);
			}
			handlePlayButtonState();
		}
	}

	private IEnumerator unlockNewCar() {
		yield return new WaitForSeconds(0.4f);
		// Switching the particle object off and on restarts it before Play.
		unlockedNewParticle.gameObject.SetActive(false);
		unlockedNewParticle.gameObject.SetActive(true);
		unlockedNewParticle.Play();
		unlockSelectedCar();
		for(int i = 0; i < uiObjectsToLock.Length; ++i) {
			uiObjectsToLock[i].SetActive(lastObjsStates[i]);
		}
		handlePlayButtonState();
		yield return new WaitForSeconds(2f);
		unlockedNewParticle.gameObject.SetActive(false);
	}

	private IEnumerator playAnim() {
		
		unlockedNewParticle.gameObject.SetActive(false);
		unlockedNewParticle.gameObject.SetActive(true);
		unlockedNewParticle.Play();
		yield return new WaitForSeconds(2f);
		unlockedNewParticle.gameObject.SetActive(false);

	}

	private void firstLaunch() {
		if(PlayerPrefs.GetInt("firstLaunch") == 0) {
			PlayerPrefs.SetInt("firstLaunch", 1);
			PlayerPrefs.SetInt("unlockedCar_" + 0, 1);
		}
	}
}
