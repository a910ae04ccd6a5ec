using UnityEngine;

public class DoneButton : MonoBehaviour {

	[SerializeField]
	private GameManager manager;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnClick(){
		// Clicking hands control to the manager's prepare step.
		manager.prepare();
	}
}
