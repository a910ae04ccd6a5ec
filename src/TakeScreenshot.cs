/*
 * Pressing S saves a screenshot at triple resolution, numbered by a counter.
 */
using UnityEngine;

public class TakeScreenshot : MonoBehaviour {

	private int i;

	private void LateUpdate () {
		if(Input.GetKeyDown(KeyCode.S)){
			Application.CaptureScreenshot("/Users/user/Documents/Screenshots/ip4_"+i+".jpg", 3);
			i++;
		}
	}
}
