/*
 * Clicking this object opens settings through gameManager.openSettings().
 */
using UnityEngine;

public class SettingsButton : MonoBehaviour {
	
	[SerializeField] private GameManager gameManager;
	
	private void OnClick(){
		
		gameManager.openSettings();
		
	}
	
}
