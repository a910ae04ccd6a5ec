/*
 * A clickable control that calls the GameManager's end() when clicked; closeObjs hides every
 * object in objectsToClose and openObjs shows every object in objectsToOpen.
 */
using UnityEngine;

public class CarsChooserBackButton : MonoBehaviour {

	[SerializeField]private GameManager gameManager;
	[SerializeField]private GameObject carsChooser;
	[SerializeField]private GameObject carsButton;
	[SerializeField]private GameObject blurObj;

	[SerializeField] private GameObject[] objectsToOpen;
	[SerializeField] private GameObject[] objectsToClose;
	
	private void OnClick(){
		gameManager.end();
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
