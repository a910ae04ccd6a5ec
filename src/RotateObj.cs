using UnityEngine;

public class RotateObj : MonoBehaviour {

	[SerializeField] private float speedModifier = 1;

	private Transform t;

	// Use this for initialization
	void Start () {
	
		t = transform;

	}
	
	// Update is called once per frame
	void Update () {

		if (t != null){

			// Spins about its own up axis at 50 degrees per second times speedModifier,
			// independent of frame rate.
			t.RotateAround(t.position, t.up, speedModifier * 50 * Time.deltaTime);

		}
	
	}
}
