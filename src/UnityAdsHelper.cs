using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows the rewarded video and pays for it when it is watched to the end.
/// </summary>
public static class UnityAdsHelper {

	private const int creditsForVideo = 20;

	private static CreditsManager creditsManager;

	public static GameObject videoButton;

	public static void setCreditsManager(CreditsManager manager){

		creditsManager = manager;

	}

	/// <summary>
	/// The null zone id is the default zone.
	/// </summary>
	public static bool isReady(){

		return Advertisement.IsReady(null);

	}

	public static void ShowAd(string zoneId, bool pauseGameDuringAd){

		ShowOptions options = new ShowOptions();
		options.pause = pauseGameDuringAd;
		options.resultCallback = handleShowResult;

		Advertisement.Show(zoneId, options);

	}

	/// <summary>
	/// Only a video watched to the end pays; a skipped or failed one pays nothing.
	/// </summary>
	private static void handleShowResult(ShowResult result){

		if (result == ShowResult.Finished){

			creditsManager.addCreditsForVideoAd(creditsForVideo);

			videoButton.SetActive(false);

		}

	}

}
