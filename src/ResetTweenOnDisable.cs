/*
 * Rewinds and re-enables the TweenAlpha when disabled, so it replays next time.
 */
using UnityEngine;

public class ResetTweenOnDisable : MonoBehaviour {
	
	void OnDisable(){
		
		GetComponent<TweenAlpha>().ResetToBeginning();
		GetComponent<TweenAlpha>().enabled = true;
		
	}
	
}
