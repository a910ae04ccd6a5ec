// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements). The ad service is not rebuilt: a video
// is always ready, and showing it reports Finished at once.
using System;

namespace UnityEngine.Advertisements {

	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public bool pause { get; set; }
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement {
		public static bool IsReady(string zoneId) { return true; }

		public static void Show(string zoneId, ShowOptions options) {
			if (options != null && options.resultCallback != null) {
				options.resultCallback(ShowResult.Finished);
			}
		}
	}
}
