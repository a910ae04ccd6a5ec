using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static MainScene;

/// <summary>The behaviours src/ offers for a scene to place, each in a small scene of its own.</summary>
public class BehaviourTests : Play {

	/// <summary>
	/// The speed range is pinned to 4 at both ends and randomFasterDriver is off, so every pooled
	/// copy moves at a known 4 units per second, which the lane test relies on.
	/// </summary>
	private static GameObject carPrefab() {
		GameObject car = obj("TrafficCarPrefab");
		car.AddComponent<Rigidbody>();
		add<CachedGameObject>(car);
		add<TrafficCar>(car, "speedRangeBegin", 4f, "speedRangeEnd", 4f, "randomFasterDriver", false);
		car.markPrefab();
		return car;
	}

	[Fact]
	public void aTrafficLaneSendsPooledCarsFromOneEndToTheOtherWhereTheyVanish() {
		GameObject lane = obj("Lane");
		Transform left = obj("Left", lane).transform, right = obj("Right", lane).transform;
		// The two ends sit 20 apart on z, at -10 and 10, so 10 minus a car's absolute z is how far
		// it has come from whichever end it started at.
		left.localPosition = new Vector3(0, 0, -10);
		right.localPosition = new Vector3(0, 0, 10);
		TrafficLane trafficLane = add<TrafficLane>(lane, "leftPoint", left, "rightPoint", right, "carPrefabs", new GameObject[] { carPrefab() });
		frames(2f / 60);
		CachedGameObject[] pool = get<CachedGameObject[]>(trafficLane, "carsPool");
		Assert.Equal(2, pool.Count(c => c.getGameObject().activeSelf));
		bool fromLeft = get<int>(trafficLane, "chosenSide") == 0;
		Vector3 end = fromLeft ? right.position : left.position;
		// The first car must have come between 1.2 and 2.8, and the second between 3.96 and 9.24,
		// each with 0.1 of slack either way.
		float[] low = { 2 * 0.6f, 6.6f * 0.6f }, high = { 2 * 1.4f, 6.6f * 1.4f };
		for (int n = 0; n < 2; n++) {
			float travelled = 10 - Math.Abs(pool[n].getTransform().position.z);
			Assert.InRange(travelled, low[n] - 0.1f, high[n] + 0.1f);
			Assert.Equal(end, get<Vector3>(pool[n].GetComponent<TrafficCar>(), "targetPoint"));
		}
		float before = Math.Abs(pool[0].getTransform().position.z - end.z);
		// At speed 4, one second cuts the first car's distance to its end by 4, checked to one
		// decimal place.
		frames(1);
		Assert.Equal(before - 4, Math.Abs(pool[0].getTransform().position.z - end.z), 1);
		// The first car came at least 1.1, so it was at most 18.9 from its end and at most 14.9
		// after that second; six more seconds at 4 cover 24, so it must have arrived and been
		// switched off.
		frames(6);
		Assert.False(pool[0].getGameObject().activeSelf);
	}

	[Fact]
	public void aCrashedTrafficCarBrakesToAStopAndShowsTheCrash() {
		GameObject car = obj("Car");
		car.AddComponent<Rigidbody>();
		car.AddComponent<Renderer>();
		ParticleSystem smoke = obj("Smoke", car).AddComponent<ParticleSystem>();
		ParticleSystem explosion = obj("Explosion", car).AddComponent<ParticleSystem>();
		PlayerVisuals visuals = add<PlayerVisuals>(car, "engineSmoke", smoke, "explosionParticle", explosion);
		// A target 50 ahead on z keeps the car driving through the first half second, so the crash
		// cuts into real motion.
		TrafficCar trafficCar = add<TrafficCar>(car, "playerVisuals", visuals, "targetPoint", new Vector3(0, 0, 50));
		frames(0.5f);
		Assert.False(smoke.gameObject.activeSelf);
		Assert.True(car.transform.position.z > 0);
		// crashed is called directly, and the grey first material and both playing particle
		// systems must show at once, before any frame runs.
		trafficCar.crashed();
		Assert.Equal(Color.grey, car.GetComponent<Renderer>().materials[0].color);
		Assert.True(smoke.isPlaying && explosion.isPlaying);
		// Half a second after the crash the speed is already 0, and another half second leaves z
		// unchanged, so the car stays stopped rather than creeping on.
		frames(0.5f);
		float stopped = car.transform.position.z;
		Assert.Equal(0, get<float>(trafficCar, "speed"));
		frames(0.5f);
		Assert.Equal(stopped, car.transform.position.z);
	}

	[Fact]
	public void parkedCarsTakeDistinctSpaces() {
		GameObject parking = obj("Parking");
		// The five spaces get x = 0, 3, 6, 9 and 12, and minCars = maxCars = 4 forces exactly four
		// cars, so the x positions tell which space each car took.
		GameObject[] spaces = Enumerable.Range(0, 5).Select(i => obj("Space" + i, parking, i * 3)).ToArray();
		add<CitySpaceParking>(parking, "parkingSpaces", spaces, "carPrefabs", new GameObject[] { carPrefab() }, "minCars", 4, "maxCars", 4);
		frames(1f / 60);
		foreach (int round in new int[] { 0, 1 }) {
			CachedGameObject[] cars = get<CachedGameObject[]>(parking.GetComponent<CitySpaceParking>(), "carsPool");
			Assert.Equal(4, cars.Select(c => c.getTransform().position.x).Distinct().Count());
			Assert.All(cars, c => Assert.Contains(spaces, s => s.transform.position.x == c.getTransform().position.x));
			Assert.All(cars, c => Assert.False(get<bool>(c.GetComponent<TrafficCar>(), "activated")));
			// Switching the parking off and on again makes the second round check the placement
			// once more after the object is re-enabled.
			parking.SetActive(false);
			parking.SetActive(true);
		}
	}

	[Fact]
	public void effectsAreHandedOutWhileFreeAndTireSmokeSwitchesItsRate() {
		GameObject smokePrefab = obj("SmokePrefab");
		smokePrefab.AddComponent<ParticleSystem>();
		smokePrefab.markPrefab();
		GameObject pools = obj("Effects");
		// Each pool holds two copies of the same prefab, so a third engine smoke request has
		// nothing left to hand out.
		EffectsPool pool = add<EffectsPool>(pools, "engineSmoke", smokePrefab, "explosion", smokePrefab, "engineSmokePoolSize", 2, "explosionPoolSize", 2);
		ParticleSystem tire = obj("Tire").AddComponent<ParticleSystem>();
		TireSmoke tireSmoke = add<TireSmoke>(tire.gameObject);
		frames(1f / 60);
		ParticleSystem first = pool.getEngineSmoke();
		first.gameObject.SetActive(true);
		first.Play();
		ParticleSystem second = pool.getEngineSmoke();
		Assert.NotSame(first, second);
		second.gameObject.SetActive(true);
		second.Play();
		// Both smoke copies are now active and playing, so none counts as free and null comes
		// back.
		Assert.Null(pool.getEngineSmoke());
		ParticleSystem explosion = pool.getExplosion();
		// An explosion is handed out inactive; once it is activated and playing, the next request
		// must give a different copy.
		Assert.False(explosion.gameObject.activeSelf);
		explosion.gameObject.SetActive(true);
		explosion.Play();
		Assert.NotSame(explosion, pool.getExplosion());

		// Turning tire smoke off gives rate 0 whether or not it was on before, and turning it on
		// gives 10.
		tireSmoke.activate(false);
		Assert.Equal(0, tire.emissionRate);
		tireSmoke.activate(true);
		tireSmoke.activate(false);
		Assert.Equal(0, tire.emissionRate);
		tireSmoke.activate(true);
		Assert.Equal(10, tire.emissionRate);
	}

	[Fact]
	public void creditPickupsFarAheadAreHiddenAndATouchedOneDisappears() {
		start();
		CachedGameObject[] pool = get<CachedGameObject[]>(scene.spawner.GetComponent<CreditsObjectsSpawner>(), "creditsPool");
		Assert.Equal(40, pool.Length);
		// pool[0] is placed 20 units ahead of the player on x and pool[1] only 5; after 0.35 s the
		// far one alone has been hidden.
		pool[0].getTransform().position = scene.player.transform.position + new Vector3(20, 0, 0);
		pool[1].getTransform().position = scene.player.transform.position + new Vector3(5, 0, 0);
		pool[0].getGameObject().SetActive(true);
		pool[1].getGameObject().SetActive(true);
		frames(0.35f);
		Assert.False(pool[0].getGameObject().activeSelf);
		Assert.True(pool[1].getGameObject().activeSelf);

		// A trigger from another pickup's collider leaves the renderer on; only the player's
		// collider hides it and plays the particle, and 1.05 s later the object is switched off.
		pool[1].getGameObject().SendMessage("OnTriggerEnter2D", pool[2].GetComponent<Collider2D>());
		Assert.True(pool[1].GetComponent<Renderer>().enabled);
		pool[1].getGameObject().SendMessage("OnTriggerEnter2D", scene.player.GetComponent<Collider2D>());
		Assert.False(pool[1].GetComponent<Renderer>().enabled);
		Assert.True(get<ParticleSystem>(pool[1].GetComponent<DisableOnTrigger>(), "animParticle").isPlaying);
		frames(1.05f);
		Assert.False(pool[1].getGameObject().activeSelf);
	}

	[Fact]
	public void overlaysTweensAndButtonsSwitchOnClick() {
		// The clock starts frozen at timeScale 0, so the overlay click can be seen setting it back
		// to 1.
		Time.timeScale = 0;
		add<DestroyOnClick>(obj("Overlay"));
		GameObject off = obj("TweensOff"), on = obj("TweensOn");
		foreach (GameObject go in new GameObject[] { off, on }) {
			go.AddComponent<UIPlayTween>();
			go.AddComponent<UIButton>().pressed = Color.black;
		}
		Color enabledColor = new Color(0, 1, 0), disabledColor = new Color(1, 0, 0);
		add<DIsablePlayTweenOnClick>(obj("Switch"), "playTweenToDisable", off, "playTweenToEnable", on, "enabledColor", enabledColor, "disabledColor", disabledColor);
		// on starts with its tween disabled, so the click must swap which of the two tweens is
		// enabled and give each button its matching color.
		on.GetComponent<UIPlayTween>().enabled = false;
		GameObject fading = obj("Fading");
		TweenAlpha tween = fading.AddComponent<TweenAlpha>();
		add<ResetTweenOnDisable>(fading);
		frames(1f / 60);
		GameObject.Find("Overlay").SendMessage("OnClick");
		Assert.Null(GameObject.Find("Overlay"));
		Assert.Equal(1, Time.timeScale);
		GameObject.Find("Switch").SendMessage("OnClick");
		Assert.False(off.GetComponent<UIPlayTween>().enabled);
		Assert.True(on.GetComponent<UIPlayTween>().enabled);
		Assert.Equal(enabledColor, off.GetComponent<UIButton>().defaultColor);
		Assert.Equal(disabledColor, on.GetComponent<UIButton>().defaultColor);
		// By 1.1 s the tween has disabled itself; deactivating its object then re-enables it with
		// value 1.
		frames(1.1f);
		Assert.False(tween.enabled);
		fading.SetActive(false);
		Assert.True(tween.enabled);
		Assert.Equal(1, tween.value);
	}

	[Fact]
	public void objectsFollowTheScreenSpinAndAreCopiedAndTheScreenIsCaptured() {
		GameObject main = obj("MainCamera", null, 10, 0);
		main.tag = "MainCamera";
		main.AddComponent<Camera>().orthographicSize = 5;
		GameObject ui = obj("UICamera", null, 100, 0);
		Camera uiCamera = ui.AddComponent<Camera>();
		uiCamera.orthographicSize = 1;
		GameObject target = obj("Target", null, 12, 5);
		GameObject follower = obj("Follower");
		add<SetScreenPosFromWorld>(follower, "target", target.transform, "uiCamera", uiCamera, "offset", new Vector2(0.5f, 0));
		GameObject spinner = obj("Spinner");
		add<RotateObj>(spinner, "speedModifier", 2f);
		add<DisableGUI>(spinner);
		GameObject prefab = obj("Prefab");
		prefab.markPrefab();
		GameObject parent = obj("Parent", null, 3, 0);
		add<TestInst>(parent, "prefab", prefab);
		add<TakeScreenshot>(spinner);
		// printed collects what goes to the console; the two S presses fall in separate frames,
		// and each must log a screenshot with its own number.
		string output = printed(() => {
			frames(0.5f);
			Input.pressKey(KeyCode.S);
			frames(1f / 60);
			Input.pressKey(KeyCode.S);
			frames(1f / 60);
		});
		// The target sits 2 right of and 5 above the main camera; divided by that camera's size 5
		// this gives (0.4, 1), times the UI camera's size 1, moved to the UI camera at x 100, plus
		// the 0.5 offset: (100.9, 1, 0), compared as text, so only two decimals count.
		Assert.Equal(new Vector3(100 + 2f / 5 + 0.5f, 1, 0).ToString(), follower.transform.position.ToString());
		// The expected y is 0.5*2*50 + 2/60*100, about 53.3 degrees, checked to one decimal place.
		Assert.Equal(0.5f * 2 * 50 + 2f / 60 * 100, spinner.transform.eulerAngles.y, 1);
		Assert.False(spinner.GetComponent<DisableGUI>().useGUILayout);
		// The copy TestInst makes of the prefab is named Prefab(Clone) and must be placed under
		// Parent.
		Assert.Same(parent.transform, GameObject.Find("Prefab(Clone)").transform.parent);
		Assert.Contains("ip4_0.jpg", output);
		Assert.Contains("ip4_1.jpg", output);
	}

	[Fact]
	public void thePluginDeclarationsAreThere() {
		// Only the declarations are checked here: the delegate runs, the two interfaces declare 7
		// and 3 methods, and two enum members have the values -1 and 5.
		GooglePlayGames.BasicApi.Multiplayer.MatchDelegate match = (m, launch) => Assert.True(launch);
		match(new GooglePlayGames.BasicApi.Multiplayer.TurnBasedMatch(), true);
		Assert.Equal(7, typeof(GooglePlayGames.BasicApi.SavedGame.ISavedGameClient).GetMethods().Length);
		Assert.Equal(3, typeof(GooglePlayGames.BasicApi.Events.IEventsClient).GetMethods().Length);
		Assert.Equal(-1, (int)AnimationOrTween.Direction.Reverse);
		Assert.Equal(5, (int)ChartboostSDK.CBLevelType.OTHER_NONSEQUENTIAL);
	}
}
