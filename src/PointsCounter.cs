/*
 * Holds the run's score and keeps the best score in PlayerPrefs under "record". stopPointsCounter
 * compares the two; a higher score is saved, reported through gameCenter, and newRecordObj is
 * shown, otherwise newRecordObj is hidden. addPoint and resetPoints change the score directly.
 */
using UnityEngine;

public class PointsCounter : MonoBehaviour {
	
	private int points = 0;

	[SerializeField] private Transform player;
	[SerializeField] private float laneWidth = 7;

	private float maxX = 0;

	private bool counting = false;
	[SerializeField] private GameObject newRecordObj;

	[SerializeField] private ParticleSystem unlockedParticle;

	[SerializeField] private GameCenter gameCenter = null;

	public int getPoints(){

		return points;

	}

	public void resetPoints(){

		points = 0;
		maxX = 0;

	}

	public void stopPointsCounter(){

		counting = false;

		updateRecord();

	}

	public void startPointsCounter(){

		counting = true;

	}

	public int getCurrentRecord(){

		return PlayerPrefs.GetInt("record");

	}

	public void updateCurrentRecord(int amount){

		PlayerPrefs.SetInt("record", amount);

		gameCenter.reportScore ( amount );

	}

	private void updateRecord(){

		int currRecord = getCurrentRecord();

		// Equal to the record counts as no new record.
		if (points > currRecord){

			updateCurrentRecord(points);

			if (newRecordObj != null){

				newRecordObj.SetActive(true);

			}

		} else{

			if (newRecordObj != null){

				newRecordObj.SetActive(false);

			}

		}

	}

	public void addPoint(){

		points++;

	}

}
