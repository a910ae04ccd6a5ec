/*
 * A clickable control that asks the GameManager to open the car chooser; closeObjs hides every
 * object in objectsToClose and openObjs shows every object in objectsToOpen.
 */
using UnityEngine;

public class CarsButton : MonoBehaviour {

	[SerializeField]private GameManager gameManager;
	[SerializeField]private GameObject carsChooserContainer;
	[SerializeField]private GameObject backButton;
	[SerializeField]private GameObject blurObj;

	[SerializeField] private GameObject[] objectsToOpen;
	[SerializeField] private GameObject[] objectsToClose;
	
	private void OnClick(){
		gameManager.openCarsChooser();
	}

	private void closeObjs(){
		foreach(GameObject go in objectsToClose){
			go.SetActive(false);
		}
	}

	private void openObjs(){
		foreach(GameObject go in objectsToOpen){
			go.SetActive(true);
		}
	}
}
