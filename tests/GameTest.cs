using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a reset engine and game with a fresh data folder, and acts as the player
/// does.
/// </summary>
public abstract class GameTest : IDisposable {
	protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "tapburn-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest() {
		Directory.CreateDirectory(dataPath);
		PlayerLoop.Reset(dataPath);
	}

	public void Dispose() {
		Directory.Delete(dataPath, true);
	}

	/// <summary>
	/// The player's start: the WorldMap scene.
	/// </summary>
	protected void StartGame() {
		Host.Start(dataPath);
	}

	protected void LoadScene(string name) {
		Application.LoadLevel(name);
		PlayerLoop.RunFrame();
	}

	protected void Run(float seconds) {
		PlayerLoop.Run(seconds);
	}

	protected void Frame() {
		PlayerLoop.RunFrame();
	}

	protected GameObject Find(string name) {
		return Host.Find(name);
	}

	protected void Click(string name) {
		GameObject target = Find(name);
		Assert.True(target != null, name + " is not on the screen");
		Host.Click(target);
	}

	protected void Tap(int column, int row) {
		Assert.True(Host.Tap(column, row), "nothing to tap at " + column + "x" + row);
	}

	protected void Key(KeyCode key) {
		PlayerLoop.PressKey(key);
		PlayerLoop.RunFrame();
	}

	protected string Show() {
		return Host.Show();
	}

	protected void AssertNoErrors() {
		Assert.Empty(PlayerLoop.Errors);
	}
}
