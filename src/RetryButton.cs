/*
 * Clicking this object calls gameManager.prepare() to set up a new run.
 */
using UnityEngine;

public class RetryButton : MonoBehaviour {
	
	[SerializeField] private GameManager gameManager;
	
	private void OnClick(){
		
		gameManager.prepare();
		
	}
	
}
