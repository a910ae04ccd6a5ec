/*
 * Writes the current credit count into this object's UILabel each time it is enabled.
 */
using UnityEngine;

public class SetCreditsOnEnable : MonoBehaviour {
	
	[SerializeField] private CreditsManager creditsManager;

	void OnEnable(){

		GetComponent<UILabel>().text = creditsManager.getCredits() + string.Empty;

	}

}
