using UnityEngine;

public class SetScreenPosFromWorld : MonoBehaviour {

	[SerializeField] private Transform target;
	[SerializeField] private Camera uiCamera;
	[SerializeField] private Vector2 offset;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		// Projects the target through the main camera to the screen, then back through the UI
		// camera. offset is in UI world units.
		Vector2 pos = Camera.main.WorldToScreenPoint(target.position);
		Vector3 posWorld = uiCamera.ScreenToWorldPoint(pos);

		posWorld.x += offset.x;
		posWorld.y += offset.y;

		transform.position = posWorld;

	}
}
