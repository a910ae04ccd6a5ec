/*
 * On click, restores Time.timeScale to 1 and destroys this object.
 */
using UnityEngine;

public class DestroyOnClick : MonoBehaviour {

	void OnClick() {
		Time.timeScale = 1;
		Destroy(gameObject);
	}

}
