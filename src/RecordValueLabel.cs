/*
 * Shows the stored record on this object's UILabel each time the object is enabled.
 */
using UnityEngine;
using System.Collections;

public class RecordValueLabel : MonoBehaviour {
	
	[SerializeField] private PointsCounter pointsCounter;
	private UILabel label;

	void OnEnable(){

		if (label == null){
			
			label = GetComponent<UILabel>();
			
		}

		StartCoroutine("update");

	}

	private IEnumerator update(){

		// Waits until the end of the frame before reading the record.
		yield return new WaitForEndOfFrame();

		label.text = pointsCounter.getCurrentRecord().ToString();

	}
	
}
