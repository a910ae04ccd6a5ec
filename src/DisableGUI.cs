/*
 * Turns off useGUILayout in Awake so Unity skips the OnGUI layout pass for this behaviour.
 */
using UnityEngine;

public class DisableGUI : MonoBehaviour {


	void Awake(){
		useGUILayout = false;
	}
	
}
