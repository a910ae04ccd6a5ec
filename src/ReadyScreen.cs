/*
 * Clicking this object starts the game through gameManager.start().
 */
using UnityEngine;

public class ReadyScreen : MonoBehaviour {
	
	[SerializeField] private GameManager gameManager;

	private void OnClick(){

		gameManager.start();

	}

}
