using UnityEngine;

/// <summary>
/// Joins a run together: the ready screen, playing, the end screen, the cars chooser and the
/// settings screen.
/// </summary>
public class GameManager : MonoBehaviour {

	public enum State {
		Ready, Playing, EndScreen, CarsChooser, Settings
	}

	[SerializeField] private Player player;
	[SerializeField] private Spawner spawner;
	[SerializeField] private PointsCounter pointsCounter;
	[SerializeField] private UnlockableManager unlockableManager;

	[SerializeField] private GameObject readyScreen;
	[SerializeField] private GameObject endScreen;
	[SerializeField] private GameObject carsChooser;
	[SerializeField] private GameObject settingsScreen;

	private State state = State.Ready;

	public State getState(){

		return state;

	}

	void Start(){

		readyScreen.SetActive(true);

	}

	public void start(){

		if (state != State.Ready){

			return;

		}

		state = State.Playing;

		readyScreen.SetActive(false);

		player.unfreezeCar();
		pointsCounter.startPointsCounter();

	}

	public void end(){

		// Only a run that was playing has points to save and a car to stop.
		if (state == State.Playing){

			pointsCounter.stopPointsCounter();
			player.freezeCar();

		}

		carsChooser.SetActive(false);
		settingsScreen.SetActive(false);
		endScreen.SetActive(true);

		state = State.EndScreen;

	}

	public void prepare(){

		// Time first: resetCar and resetLanes wait in scaled time, which turnOffTime may have frozen.
		Time.timeScale = 1;

		player.resetCar();
		spawner.resetLanes();
		pointsCounter.resetPoints();
		unlockableManager.randomizeColors();

		endScreen.SetActive(false);
		carsChooser.SetActive(false);
		settingsScreen.SetActive(false);
		readyScreen.SetActive(true);

		state = State.Ready;

	}

	public void openCarsChooser(){

		// The carousel and its spin run on scaled time.
		Time.timeScale = 1;

		endScreen.SetActive(false);
		carsChooser.SetActive(true);

		state = State.CarsChooser;

	}

	public void openSettings(){

		readyScreen.SetActive(false);
		endScreen.SetActive(false);
		settingsScreen.SetActive(true);

		state = State.Settings;

	}

}
