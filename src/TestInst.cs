using UnityEngine;

public class TestInst : MonoBehaviour {

	[SerializeField] private GameObject prefab;

	// Use this for initialization
	void Start () {
		// Setting transform.parent directly keeps the copy's world position.
		GameObject go = Instantiate(prefab);
		go.transform.parent = this.transform;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
