/*
 * Holds the player's credit balance. It loads the balance from PlayerPrefs on Start, and after
 * every change it writes the balance back and shows it on every label in creditsLabel.
 */
using UnityEngine;

public class CreditsManager : MonoBehaviour {

	private int credits;

	[SerializeField]
	private UILabel[] creditsLabel;

	[SerializeField]
	private GameObject afterVideoWatched;

	private UIPlayTween tweenScale;

	void Start () {
		credits = PlayerPrefs.GetInt("credits");
		updateCreditsPlayerPrefs();
	}

	public int getCredits() {
		return credits;
	}

	public void addCredits(int amount) {
		credits += amount;
		updateCreditsPlayerPrefs();
	}

	public void addCreditsForVideoAd(int amount) {
		addCredits(amount);
		afterVideoWatched.SetActive(false);
	}

	public bool removeCredits(int amount) {
		// Refuses a spend that would go below zero, leaving the balance unchanged and returning
		// false; spending exactly the balance is allowed.
		if(credits - amount >= 0) {
			credits -= amount;
			updateCreditsPlayerPrefs();
			return true;
		}
		return false;
	}

	private void updateCreditsPlayerPrefs() {
		PlayerPrefs.SetInt("credits", credits);
		foreach(UILabel label in creditsLabel) {
			label.text = credits.ToString();
		}
	}
}
