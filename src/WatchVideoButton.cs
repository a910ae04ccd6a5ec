/*
 * Click handler that shows an ad through UnityAdsHelper only when one is ready; otherwise the
 * click does nothing.
 */
using UnityEngine;

public class WatchVideoButton : MonoBehaviour {
	void OnClick() {
		if (UnityAdsHelper.isReady()) {
			UnityAdsHelper.ShowAd(null, true);

		}
	}
}
