using UnityEngine;

/// <summary>
/// Reports scores to the platform leaderboard.
/// </summary>
public class GameCenter : MonoBehaviour {

	[SerializeField] private string leaderboardId = "record";

	public void reportScore(int score){

		Social.ReportScore(score, leaderboardId, success => Debug.Log("Score " + score + (success ? " reported" : " not reported")));

	}

}
