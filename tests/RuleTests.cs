/*
 * Checks single rules behind the game tests by calling game methods directly on a freshly started
 * main scene. It covers the junction target choice, the speed cap, credit phone payouts, spending
 * credits, comma-wrapped unlock strings, car swipe steps and record saving. Because Play seeds the
 * random generator once per test and start does not reseed it, each restart draws a new road in a
 * repeatable order.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on, in the example's main scene.</summary>
public class RuleTests : Play {

	private List<EnvironmentPart> lanes { get { return get<List<EnvironmentPart>>(scene.spawner, "activeLaneObjects"); } }

	[Fact]
	public void theNextTargetIsTheBrokenEndTheGoodEndOrTheEndOfTheGame() {
		foreach (int dir in new int[] { -1, 1 }) {
			foreach (bool broken in new bool[] { true, false }) {
				EnvironmentPart next;
				// Restarts until the junction at index 2 is broken on the side being tested, or is
				// not, as the case needs.
				do {
					start();
					next = lanes[2];
				} while (broken != (next.getType() == (dir < 0 ? EnvironmentPart.Type.LeftBroken : EnvironmentPart.Type.RightBroken)));
				command("click ReadyScreen");
				EnvironmentPart oldest = lanes[0];
				// Turning into the broken side returns the broken end, locks the car and leaves
				// the parts in place; a good turn returns the good end and shifts the next part to
				// index 1.
				Assert.Same(broken ? next.endPointBroken : next.endPoint, scene.spawner.getNextTarget(dir));
				Assert.Equal(broken, get<bool>(scene.player, "locked"));
				Assert.Equal(broken, lanes[0] == oldest);
				Assert.Same(next, lanes[broken ? 2 : 1]);
			}
		}
		// A direction of 0 has no target and ends the run.
		Assert.Null(scene.spawner.getNextTarget(0));
		Assert.Equal(GameManager.State.EndScreen, scene.gameManager.getState());
	}

	[Fact]
	public void theTopSpeedFollowsPointsUpToItsCap() {
		start();
		// A value of 20 gives a top speed of 8.8, and 60 is held at the cap of 10.
		scene.player.setMaxSpeed(20);
		Assert.Equal(8.8f, get<float>(scene.player, "maxSpeed"), 4);
		scene.player.setMaxSpeed(60);
		Assert.Equal(10, get<float>(scene.player, "maxSpeed"));
		frames(1f / 60);
		command("click ReadyScreen");
		// With 15 points the car covers 9/60 units in one frame, so it is moving at 9 units per
		// second.
		for (int i = 0; i < 15; i++) {
			scene.pointsCounter.addPoint();
		}
		frames(0.1f);
		Vector3 before = scene.player.transform.position;
		frames(1f / 60);
		Assert.Equal(9f / 60, Vector3.Distance(before, scene.player.transform.position), 4);
	}

	[Fact]
	public void aCreditPhonePaysOneTwoOrThreeCreditsStrictlyAboveFortyAndEighty() {
		start();
		PluggablePhone credit = get<PluggablePhone>(lanes[2], "creditObj");
		// The credit phone is wired to the managers by hand, since no run has placed it.
		credit.creditsManager = scene.creditsManager;
		credit.pointsCounter = scene.pointsCounter;
		credit.setDir(1);
		int paid = 0;
		// The pay steps up only above a threshold: 40 points pays 1, 41 and 80 pay 2, and 81 pays
		// 3; paid keeps the running total.
		foreach (int[] pointsAndPay in new int[][] { new int[] { 40, 1 }, new int[] { 41, 2 }, new int[] { 80, 2 }, new int[] { 81, 3 } }) {
			while (scene.pointsCounter.getPoints() < pointsAndPay[0]) {
				scene.pointsCounter.addPoint();
			}
			// The plug first moves away and then toward the phone, which pays once per pair.
			credit.endedMovingPlug(-1);
			credit.endedMovingPlug(1);
			paid += pointsAndPay[1];
			Assert.Equal(paid, scene.creditsManager.getCredits());
		}
	}

	[Fact]
	public void creditsAreNeverSpentBelowZero() {
		start();
		scene.creditsManager.addCredits(5);
		// Spending 6 from 5 fails and changes nothing; spending exactly 5 succeeds and saves 0.
		Assert.False(scene.creditsManager.removeCredits(6));
		Assert.Equal(5, scene.creditsManager.getCredits());
		Assert.True(scene.creditsManager.removeCredits(5));
		Assert.Equal(0, PlayerPrefs.GetInt("credits"));
	}

	[Fact]
	public void unlocksAreCommaWrappedTokens() {
		// Each ID is wrapped in its own commas, so ",0,,3," reads as 0 and 3, new IDs are appended
		// as ",1," and ",2,", and an ID already present is not added again.
		PlayerPrefs.SetString("unlockedBackgrounds", ",11,");
		PlayerPrefs.SetString("unlockedBalls", ",0,,3,");
		start();
		Assert.Equal(new List<int> { 0, 3 }, scene.unlockableManager.getUnlockedBalls());
		command("send Shop backgroundClicked 1");
		command("send Shop backgroundClicked 2");
		Assert.Equal(",11,,1,,2,", PlayerPrefs.GetString("unlockedBackgrounds"));
		command("send Shop backgroundClicked 1");
		Assert.Equal(",11,,1,,2,", PlayerPrefs.GetString("unlockedBackgrounds"));
		Assert.Equal(1, PlayerPrefs.GetInt("pickedBackground"));

		// An empty string still yields ball 0.
		PlayerPrefs.SetString("unlockedBalls", "");
		start();
		Assert.Equal(new List<int> { 0 }, scene.unlockableManager.getUnlockedBalls());
	}

	[Fact]
	public void aCarSwipeMovesOneCarAtMostAndStopsAtTheEnds() {
		start();
		scene.gameManager.openCarsChooser();
		frames(0.5f);
		// A swipe past car 0 keeps car 0, a long swipe moves only one car, a 50-unit swipe moves
		// none, and two key presses from car 1 end at car 2.
		command("swipe -300");
		Assert.Equal(0, scene.carsTouchSwipe.getSelectedCarNumber());
		command("swipe 1000");
		Assert.Equal(1, scene.carsTouchSwipe.getSelectedCarNumber());
		frames(0.5f);
		command("swipe 50");
		Assert.Equal(1, scene.carsTouchSwipe.getSelectedCarNumber());
		command("key right");
		command("key right");
		Assert.Equal(2, scene.carsTouchSwipe.getSelectedCarNumber());
	}

	[Fact]
	public void onlyABeatenRecordIsSavedAndReported() {
		// A saved record of 5 is not beaten by 5 points, so nothing is reported; 6 points saves
		// and reports the new record.
		PlayerPrefs.SetInt("record", 5);
		start();
		for (int i = 0; i < 5; i++) {
			scene.pointsCounter.addPoint();
		}
		scene.pointsCounter.stopPointsCounter();
		Assert.Equal(5, scene.pointsCounter.getCurrentRecord());
		Assert.Null(Social.bestScore("record"));
		scene.pointsCounter.addPoint();
		scene.pointsCounter.stopPointsCounter();
		Assert.Equal(6, scene.pointsCounter.getCurrentRecord());
		Assert.Equal(6, Social.bestScore("record"));
	}
}
