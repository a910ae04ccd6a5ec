using UnityEngine;

/// <summary>
/// Caches its GameObject and Transform for pooled objects, as EnvironmentPart does.
/// </summary>
public class CachedGameObject : MonoBehaviour {

	private GameObject o;
	private Transform t;

	public GameObject getGameObject(){

		if (o == null){

			o = gameObject;

		}

		return o;

	}

	public Transform getTransform(){

		if (t == null){

			t = transform;

		}

		return t;

	}

}
