using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Does the engine's part for the game's main scene: builds it, then runs frames and takes typed
/// commands from standard input, one a line, until the input ends.
/// </summary>
public static class Program {

	private const float frameTime = 1f / 60;

	public static void Main() {
		MainScene scene = MainScene.load();
		string line;
		while ((line = Console.ReadLine()) != null) {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length > 0 && !run(scene, words)) {
				Console.WriteLine("error: cannot " + line.Trim());
			}
		}
	}

	/// <summary>Runs one command; false for an unknown command or object.</summary>
	public static bool run(MainScene scene, string[] words) {
		float number = 0;
		bool numeric = words.Length > 1 && float.TryParse(words[words.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out number);
		switch (words[0]) {
			case "wait":
				for (int i = (int)Math.Round(number / frameTime); numeric && i > 0; i--) {
					EngineHost.frame(frameTime);
				}
				return numeric;
			case "key":
				KeyCode key = words.Length < 2 ? KeyCode.None : words[1] == "left" ? KeyCode.LeftArrow : words[1] == "right" ? KeyCode.RightArrow : words[1] == "s" ? KeyCode.S : KeyCode.None;
				if (key == KeyCode.None) {
					return false;
				}
				Input.pressKey(key);
				EngineHost.frame(frameTime);
				return true;
			case "swipe":
				if (numeric) {
					swipe(number);
				}
				return numeric;
			case "click":
			case "send":
				GameObject target = words.Length > 1 ? GameObject.Find(words[1]) : null;
				if (target == null || (words[0] == "send" && words.Length < 3)) {
					return false;
				}
				if (words[0] == "click") {
					target.SendMessage("OnClick");
				} else if (words.Length > 3 && numeric) {
					target.SendMessage(words[2], (int)number);
				} else {
					target.SendMessage(words[2]);
				}
				return true;
			case "show":
				show(scene);
				return true;
		}
		return false;
	}

	/// <summary>A finger down at the middle of the screen, moved dx pixels, then lifted: three frames.</summary>
	public static void swipe(float dx) {
		Vector2 start = new Vector2(Screen.width / 2f, Screen.height / 2f);
		Vector2 moved = new Vector2(start.x + dx, start.y);
		Input.setTouch(new Touch { phase = TouchPhase.Began, position = start });
		EngineHost.frame(frameTime);
		Input.setTouch(new Touch { phase = TouchPhase.Moved, position = moved, deltaPosition = new Vector2(dx, 0) });
		EngineHost.frame(frameTime);
		Input.setTouch(new Touch { phase = TouchPhase.Ended, position = moved });
		EngineHost.frame(frameTime);
	}

	private static void show(MainScene scene) {
		Vector3 car = scene.player.transform.position;
		Console.WriteLine("state " + scene.gameManager.getState() + ", car at " + car + ", time scale " + Time.timeScale);
		foreach (EnvironmentPart part in UnityEngine.Object.FindObjectsOfType<EnvironmentPart>()) {
			Console.WriteLine("  road " + part.getType() + " at " + part.transform.position + ", end " + part.endPoint.position + ", broken end " + part.endPointBroken.position);
		}
		foreach (PluggablePhone phone in UnityEngine.Object.FindObjectsOfType<PluggablePhone>()) {
			if (phone.active) {
				string side = (phone.transform.localRotation * Vector3.up).x > 0 ? "right" : "left";
				bool credit = (bool)MainScene.field(phone, "isCredit").GetValue(phone);
				Console.WriteLine("  phone at " + phone.transform.position + ", swipe " + side + (credit ? ", credit" : ""));
			}
		}
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>()) {
			Console.WriteLine("  " + label.name + ": " + label.text);
		}
	}
}
