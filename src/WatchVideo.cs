/*
 * Shows the objects in objs only while UnityAdsHelper reports an ad as ready, checking again each
 * time this component is enabled. At Start it hands the credits manager and the first object to
 * UnityAdsHelper.
 */
using UnityEngine;

public class WatchVideo : MonoBehaviour {
	[SerializeField]
	private GameObject[] objs;

	[SerializeField]
	private CreditsManager manager;

	/// <summary>
	/// objs must hold at least one element, because objs[0] becomes the helper's videoButton.
	/// </summary>
	void Start() {
		UnityAdsHelper.setCreditsManager(manager);
		UnityAdsHelper.videoButton = objs[0];
	}

	/// <summary>
	/// Unity calls OnEnable before Start on the first activation, so the first readiness check runs
	/// before the helper has the credits manager or the video button.
	/// </summary>
	void OnEnable() {

		if (UnityAdsHelper.isReady()) {
			setObjsState(true);
		} else {
			setObjsState(false);
		}
	}

	private void setObjsState(bool s) {
		foreach(GameObject g in objs) {
			g.SetActive(s);
		}
	}
}
