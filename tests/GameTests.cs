/*
 * Plays the main scene through Play's typed commands and 1/60 s frames. It covers a whole run from
 * the ready click through junction turns and phone plugging to the crash, then the record, retry,
 * credits, cars chooser, shop, settings, video reward and background fade. Private state is read
 * by reflection: lanes is the spawner's active part list, where index 1 is the part being driven
 * and index 2 the next junction, and target is the car's current goal. Every test calls start
 * first so that scene is loaded, and it often reaches a junction through playToJunction, which
 * clicks Ready and then calls turnAtJunction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The jobs of the main scene, played from the example's scene builder.</summary>
public class GameTests : Play {

	/// <summary>
	/// Read afresh on each access, so indexes shift once a good turn recycles a part; callers hold
	/// a part in a local before sending a command.
	/// </summary>
	private List<EnvironmentPart> lanes { get { return get<List<EnvironmentPart>>(scene.spawner, "activeLaneObjects"); } }
	private Transform target { get { return get<Transform>(scene.player, "target"); } }
	private Vector3 car { get { return scene.player.transform.position; } }

	/// <summary>The key that takes the good side, or the broken one, of the junction ahead.</summary>
	private string side(bool good) {
		// Equal flags give "right": a left-broken junction with good true returns "right", and
		// with good false returns "left"; any other type is treated as broken on the right.
		bool leftBroken = lanes[2].getType() == EnvironmentPart.Type.LeftBroken;
		return leftBroken == good ? "right" : "left";
	}

	private void until(Func<bool> condition) {
		// Waits at most 600 frames, which is 10 s of game time; the final assert makes a timeout
		// fail the test.
		for (int i = 0; i < 600 && !condition(); i++) {
			frames(1f / 60);
		}
		Assert.True(condition());
	}

	private void turnAtJunction(bool good) {
		// Taken before the key press because a good turn moves this part from index 2 to index 1.
		EnvironmentPart next = lanes[2];
		command("key " + side(good));
		until(() => target == (good ? next.endPoint : next.endPointBroken));
	}

	private void playToJunction(bool good) {
		command("click ReadyScreen");
		turnAtJunction(good);
	}

	/// <summary>
	/// Sends no turn, so the run ends at the first junction.
	/// </summary>
	private void crash() {
		command("click ReadyScreen");
		until(() => scene.gameManager.getState() == GameManager.State.EndScreen);
	}

	/// <summary>Swipes toward the side of the first active phone of the part being driven.</summary>
	private PluggablePhone plugFirstPhone() {
		// First throws if the driven part has no active phone.
		PluggablePhone phone = get<List<PluggablePhone>>(lanes[1], "itemsPool").First(p => p.active);
		int dir = get<int>(phone, "sideCableDir");
		// Swipes away from the phone first, which must leave it active, and then toward it: with
		// dir 1 that is "swipe -300", then "swipe 300".
		command("swipe " + (-dir * 300));
		Assert.True(phone.active);
		command("swipe " + (dir * 300));
		return phone;
	}

	[Fact]
	public void readyClickStartsTheRunAndTheCarDrivesToTheFirstEndPoint() {
		start();
		Transform first = target;
		// The first target sits at (-partSize, partSize - 5, 0), with the car starting at (0, -5,
		// 0).
		Assert.Equal(0, Vector3.Distance(first.position, new Vector3(-MainScene.partSize, MainScene.partSize - 5, 0)), 3);
		command("click ReadyScreen");
		Assert.Equal(GameManager.State.Playing, scene.gameManager.getState());
		Assert.False(shown("ReadyScreen"));
		// While playing, Retry is not on screen, so Program.run reports the click as not done.
		Assert.False(Program.run(scene, new string[] { "click", "Retry" }));
		frames(0.5f);
		Assert.Equal(4, Vector3.Distance(car, new Vector3(0, -5, 0)), 2);
		// The 4 units covered in 0.5 s lie on the line toward the target: the distance left equals
		// the start distance minus 4.
		Assert.Equal(Vector3.Distance(new Vector3(0, -5, 0), first.position) - 4, Vector3.Distance(car, first.position), 2);
		frames(1);
		Assert.True(Vector3.Distance(car, first.position) < 0.1f);
	}

	[Fact]
	public void turnsByKeyAndButtonRecycleThePartsAndTurnTheCamera() {
		start();
		EnvironmentPart placeholder = lanes[0], startPart = lanes[1], next = lanes[2];
		playToJunction(true);
		// A good turn starts the plug animation of the part left behind, drops the oldest part and
		// shifts the rest down, leaving four parts.
		Assert.True(get<Animator>(startPart, "plugAnimator").enabled);
		Assert.Same(next, lanes[1]);
		Assert.DoesNotContain(placeholder, lanes);
		Assert.Equal(4, lanes.Count);
		// 0.65 s lets the turn finish; the camera's z angle then mirrors the car's, so it stays
		// level on screen.
		frames(0.65f);
		Transform camera = get<Transform>(scene.player, "cameraTransform");
		Assert.NotEqual(0, Math.Round(scene.player.transform.eulerAngles.z));
		Assert.Equal(0, Mathf.DeltaAngle(camera.eulerAngles.z, -scene.player.transform.eulerAngles.z), 2);
		EnvironmentPart third = lanes[2];
		// The second turn uses the on-screen button, TurnLeft or TurnRight, in place of a key.
		command("click Turn" + (side(true) == "left" ? "Left" : "Right"));
		until(() => target == third.endPoint);
		Assert.Equal(GameManager.State.Playing, scene.gameManager.getState());
	}

	[Fact]
	public void aTurnIntoTheBrokenSideOrNoTurnEndsTheRun() {
		start();
		playToJunction(false);
		// The run is still going just after the wrong turn and ends only later.
		Assert.Equal(GameManager.State.Playing, scene.gameManager.getState());
		until(() => scene.gameManager.getState() == GameManager.State.EndScreen);
		Assert.True(shown("EndScreen"));
		Assert.False(scene.player.GetComponentsInChildren<SpriteRenderer>()[0].enabled);
		// Time keeps running for 1.2 s after the end screen shows and has stopped by 1.4 s.
		frames(1.2f);
		Assert.Equal(1, Time.timeScale);
		frames(0.2f);
		Assert.Equal(0, Time.timeScale);

		// A fresh start with no turn at all also ends the run.
		start();
		crash();
		Assert.True(shown("EndScreen"));
	}

	[Fact]
	public void aSwipeTowardAPhonePlugsItAndPassingItTurnsItOn() {
		start();
		playToJunction(true);
		PluggablePhone phone = plugFirstPhone();
		// Plugging scores one point at once and deactivates the phone; the lit phone object
		// appears only later.
		Assert.Equal(1, scene.pointsCounter.getPoints());
		Assert.False(phone.active);
		Assert.Equal(1.3f, get<Animation>(phone, "sideCablePlugAnimation")["side-cable-plug-right"].speed);
		until(() => get<GameObject>(phone, "turnedOnObj").activeSelf);
	}

	[Fact]
	public void showListsTheRoadAndTheSideOfEachPhoneStillToPlug() {
		start();
		playToJunction(true);
		PluggablePhone plugged = plugFirstPhone();
		PluggablePhone credit = get<PluggablePhone>(lanes[2], "creditObj");
		// The next part's credit phone is switched on with dir -1, so it should be listed with
		// "swipe left" and ", credit".
		credit.gameObject.SetActive(true);
		credit.setDir(-1);
		string[] lines = printed(() => command("show")).Split(Environment.NewLine);
		foreach (EnvironmentPart part in lanes) {
			Assert.Contains("  road " + part.getType() + " at " + part.transform.position + ", end " + part.endPoint.position + ", broken end " + part.endPointBroken.position, lines);
		}
		// Every active phone in the scene is one still to plug, and the count check below shows no
		// other phone lines are printed.
		PluggablePhone[] toPlug = UnityEngine.Object.FindObjectsOfType<PluggablePhone>().Where(p => p.active).ToArray();
		Assert.Contains(credit, toPlug);
		Assert.DoesNotContain(plugged, toPlug);
		foreach (PluggablePhone phone in toPlug) {
			string side = get<int>(phone, "sideCableDir") == 1 ? "right" : "left";
			Assert.Contains("  phone at " + phone.transform.position + ", swipe " + side + (get<bool>(phone, "isCredit") ? ", credit" : ""), lines);
		}
		Assert.Equal(toPlug.Length, lines.Count(l => l.StartsWith("  phone at ")));
	}

	[Fact]
	public void aBeatenRecordIsSavedShownAndReported() {
		start();
		playToJunction(true);
		plugFirstPhone();
		// One tenth of a second lets the points label update.
		frames(0.1f);
		Assert.Equal("1", text("PointsLabel"));
		until(() => scene.gameManager.getState() == GameManager.State.EndScreen);
		Assert.Equal(1, scene.pointsCounter.getCurrentRecord());
		Assert.True(shown("NewRecord"));
		Assert.Equal("1", text("RecordLabel"));
		Assert.Equal(1, Social.bestScore("record"));
	}

	[Fact]
	public void retryResetsTimeCarRoadAndPointsAndKeepsTheRecord() {
		start();
		playToJunction(true);
		plugFirstPhone();
		// Time stops a short while after the end screen, so this wait also reaches EndScreen.
		until(() => Time.timeScale == 0);
		Assert.Equal(GameManager.State.EndScreen, scene.gameManager.getState());
		command("click Retry");
		Assert.Equal(GameManager.State.Ready, scene.gameManager.getState());
		Assert.Equal(1, Time.timeScale);
		frames(0.5f);
		// After retry the car is back at its start, the target is the driven part's end again and
		// the speed is reset, giving the same 4 units in 0.5 s.
		Assert.Equal(new Vector3(0, -5, 0), car);
		Assert.Equal("0", text("PointsLabel"));
		Assert.Equal(1, scene.pointsCounter.getCurrentRecord());
		Assert.Same(lanes[1].endPoint, target);
		Assert.True(shown("ReadyScreen"));
		command("click ReadyScreen");
		frames(0.5f);
		Assert.Equal(4, Vector3.Distance(car, new Vector3(0, -5, 0)), 2);

		Transform background = GameObject.Find("Background").transform;
		// Hands the player the scene's Background transform; the good turns continue until the car
		// passes y 100, which leaves the background at y 100, and retry brings it back to 0.
		MainScene.set(scene.player, "bgTransform", background);
		while (car.y < 100) {
			turnAtJunction(true);
			frames(0.65f);
		}
		Assert.Equal(100, background.position.y);
		until(() => Time.timeScale == 0);
		command("click Retry");
		frames(0.5f);
		Assert.Equal(0, background.position.y);
	}

	[Fact]
	public void creditsComeFromPickupsAndAreKeptBetweenStarts() {
		start();
		// The first pooled credit pickup is sent to the car's trigger handler; with 4 more the
		// total of 5 shows that the pickup paid 1.
		CachedGameObject credit = get<CachedGameObject[]>(scene.spawner.GetComponent<CreditsObjectsSpawner>(), "creditsPool")[0];
		scene.player.gameObject.SendMessage("OnTriggerEnter2D", credit.GetComponent<Collider2D>());
		scene.creditsManager.addCredits(4);
		Assert.Equal(5, scene.creditsManager.getCredits());
		crash();
		Assert.Equal("5", text("CreditsLabel"));
		// A new start reloads the scene, and the 5 credits survive because they are kept in the
		// test's PlayerPrefs file.
		start();
		Assert.Equal(5, scene.creditsManager.getCredits());
	}

	[Fact]
	public void theCarsChooserBrowsesBuysAndSpinsForCars() {
		start();
		crash();
		command("click Cars");
		Assert.Equal(GameManager.State.CarsChooser, scene.gameManager.getState());
		frames(0.5f);
		Assert.True(shown("PlayCar"));
		// Car 1 is locked: there is no play button, its price is 100c and its material is black
		// until it is bought.
		command("key right");
		Assert.Equal(1, scene.carsTouchSwipe.getSelectedCarNumber());
		Assert.False(shown("PlayCar"));
		Assert.Equal("100c", text("UnlockText"));
		Renderer car1 = get<GameObject[]>(scene.carsTouchSwipe, "cars")[1].GetComponent<Renderer>();
		Assert.Equal(Color.black, car1.materials[0].color);
		// With no credits the unlock does nothing; with 150 it spends 100 and leaves 50.
		command("click UnlockCar");
		Assert.False(shown("PlayCar"));
		scene.creditsManager.addCredits(150);
		command("click UnlockCar");
		Assert.Equal(50, scene.creditsManager.getCredits());
		Assert.True(shown("PlayCar"));
		Assert.Equal(Color.white, car1.materials[0].color);
		// The random unlock spends the remaining 50; the back button stays hidden while it spins
		// and shows within 5 s.
		command("click UnlockRandomCar");
		Assert.Equal(0, scene.creditsManager.getCredits());
		Assert.False(shown("CarsBack"));
		frames(5);
		Assert.True(shown("CarsBack"));
		Assert.Equal(1, PlayerPrefs.GetInt("unlockedCar_" + scene.carsTouchSwipe.getSelectedCarNumber()));
		command("click CarsBack");
		Assert.Equal(GameManager.State.EndScreen, scene.gameManager.getState());
		Assert.True(shown("EndScreen"));
	}

	[Fact]
	public void theShopRecoloursWithABackgroundAndSellsBallsToTheRoad() {
		start();
		// Picking background 2 recolours the road to (0.1, 0.5, 0.2) and hides its Bg2 button.
		command("send Shop backgroundClicked 2");
		Assert.Equal(2, PlayerPrefs.GetInt("pickedBackground"));
		Assert.Equal(new Color(0.1f, 0.5f, 0.2f), scene.roadMaterial.color);
		Assert.False(shown("Bg2"));
		// Ball 1 stays on sale with no credits and is bought with exactly 30.
		command("send Shop ballClicked 1");
		Assert.True(shown("Ball1"));
		scene.creditsManager.addCredits(30);
		command("send Shop ballClicked 1");
		Assert.Equal(0, scene.creditsManager.getCredits());
		Assert.False(shown("Ball1"));
		crash();
		command("click Retry");
		frames(0.5f);
		EnvironmentPart part = lanes[2];
		// Turning the part off and on refills its items, and exactly one phone then carries the
		// bought ball ID 1.
		part.gameObject.SetActive(false);
		part.gameObject.SetActive(true);
		Assert.Single(get<List<PluggablePhone>>(part, "itemsPool"), p => p.ID == 1);
	}

	[Fact]
	public void settingsToggleAreSavedAndAppliedAtTheNextStart() {
		start();
		crash();
		command("click Settings");
		Assert.Equal(GameManager.State.Settings, scene.gameManager.getState());
		// Sound toggles the UI volume between 0 and 0.64; the third click leaves it at 0.
		command("click Sound");
		Assert.Equal(0, scene.uiAudio.volume);
		command("click Sound");
		Assert.Equal(0.64f, scene.uiAudio.volume);
		command("click Sound");
		command("click Music");
		command("click Shadows");
		Assert.Equal(0, scene.music.volume);
		Assert.Equal(LightShadows.None, scene.light.shadows);
		command("click Done");
		Assert.Equal(GameManager.State.Ready, scene.gameManager.getState());
		// Reloading shows that the three toggles were saved and applied.
		start();
		Assert.Equal(0, scene.uiAudio.volume);
		Assert.Equal(0, scene.music.volume);
		Assert.Equal(LightShadows.None, scene.light.shadows);
	}

	[Fact]
	public void aWatchedVideoPaysTwentyCreditsAndHidesItsButton() {
		start();
		crash();
		// The video button needs a tenth of a second to appear.
		frames(0.1f);
		Assert.True(shown("WatchVideo"));
		command("click WatchVideo");
		Assert.Equal(20, scene.creditsManager.getCredits());
		Assert.Equal("20", text("CreditsLabel"));
		Assert.False(shown("WatchVideo"));
	}

	[Fact]
	public void theBackgroundFadesBetweenThePickedQuadColours() {
		start();
		QuadColorSwitcher switcher = scene.quadColorSwitcher;
		Color first = get<Color>(switcher, "firstColor"), second = get<Color>(switcher, "secondColor");
		List<Color> palette = get<List<Color>>(switcher, "colors");
		Assert.NotEqual(first, second);
		// The fade runs from firstColor to secondColor: after 2.5 s green sits halfway, and by 5.1
		// s the old second colour has become first and a different one has been drawn from the
		// palette.
		frames(2.5f);
		Color now = get<Material>(switcher, "mat").color;
		Assert.Equal((first.g + second.g) / 2, now.g, 1);
		frames(2.6f);
		Assert.Equal(second, get<Color>(switcher, "firstColor"));
		Assert.Contains(get<Color>(switcher, "secondColor"), palette);
		Assert.NotEqual(second, get<Color>(switcher, "secondColor"));
	}
}
