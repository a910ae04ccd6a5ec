using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game's scenes as a player does: typed commands, frames of 1/60 s, a repeatable road
/// and a PlayerPrefs file of the test's own.
/// </summary>
public abstract class Play : IDisposable {

	protected MainScene scene;

	protected Play() {
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid() + ".txt");
		UnityEngine.Random.InitState(7);
		EngineHost.reset();
	}

	public void Dispose() {
		File.Delete(PlayerPrefs.path);
	}

	/// <summary>Loads the example's main scene again, as a new start of the game.</summary>
	protected void start() {
		scene = MainScene.load();
	}

	protected void command(string line) {
		Assert.True(Program.run(scene, line.Split(' ')), line);
	}

	protected static void frames(float seconds) {
		for (int i = (int)Math.Round(seconds * 60); i > 0; i--) {
			EngineHost.frame(1f / 60);
		}
	}

	/// <summary>What the action writes to standard output.</summary>
	protected static string printed(Action action) {
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(output);
		try {
			action();
		} finally {
			Console.SetOut(console);
		}
		return output.ToString();
	}

	protected static bool shown(string name) {
		return GameObject.Find(name) != null;
	}

	protected static string text(string name) {
		return GameObject.Find(name).GetComponent<UILabel>().text;
	}

	public static T get<T>(object target, string field) {
		return (T)MainScene.field(target, field).GetValue(target);
	}
}
