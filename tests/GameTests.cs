/*
 * Drives the mission through Program.Begin and Program.Command, the same calls that typed commands
 * make, then checks GameController's objects, PlayerPrefs and Time.timeScale. Engine, Time,
 * PlayerPrefs and GameController._instance are static and carry over from one test to the next.
 * Begin rebuilds the scene and resets timeScale but keeps PlayerPrefs, so tests that check coins
 * or unlocks set those keys first. Printed captures console output for the tests that check what
 * was printed.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Each test starts the scene as `dotnet run -- N` does and plays it with the same commands.</summary>
public class GameTests {

	/// <summary>
	/// Read on each use, so after a scene reload it gives the new instance.
	/// </summary>
	static GameController Game { get { return GameController._instance; } }

	static void Play(int level, params string[] commands) {
		Program.Begin(level);
		Run(commands);
	}

	static void Run(params string[] commands) {
		foreach (string command in commands) {
			Program.Command(command);
		}
	}

	/// <summary>
	/// Console.Out is restored in finally, so an action that throws does not leave later output
	/// captured.
	/// </summary>
	static string Printed(Action action) {
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		try {
			action();
		} finally {
			Console.SetOut(console);
		}
		return printed.ToString();
	}

	[Fact]
	public void Level0PlaysThroughTruckSwitchCutterAndEndHoldToComplete() {
		PlayerPrefs.SetInt("coins", 0);
		PlayerPrefs.SetInt("Levelunlocked", 0);
		// Level 0 gets LevelManager1, which shows the objective panel and freezes time until
		// StartGame.
		Play(0);
		Assert.True(Game.Panels[4].activeSelf);
		Assert.Equal(Game.Objectivelevels[0], Game.Objectivetxt.text);
		Assert.Equal(0, Time.timeScale);

		Run("GameController.StartGame", "wait 1");
		Assert.True(Game.Panels[0].activeSelf);
		Assert.True(Game.Controls[3].activeSelf);
		// One second of 60 frames comes off the 120-second countdown and leaves 119 and a
		// fraction, hence the "11" prefix.
		Assert.StartsWith("Time Left\n11", Game.TimeTxt.text);
		LevelManager1 manager = LevelManager1._inst;
		Assert.False(manager.Cones.activeSelf);

		Run("LevelManager1.Truckreached=true", "wait 5");
		Assert.False(Game.Controls[3].activeSelf);
		Assert.True(Game.Controls[0].activeSelf);
		Assert.True(manager.Reachpos[1].activeSelf);
		Assert.True(manager.LevelTrucks[0].GetComponent<Rigidbody>().isKinematic);
		Assert.True(manager.Cones.activeSelf);
		Assert.True(manager.Reachpos[1].GetComponent<bl_MiniMapItem>().enabled);
		Run("LevelManager1.cutternButton");
		Assert.False(Game.Controls[0].activeSelf);
		Assert.True(Game.Controls[1].activeSelf && Game.Progressbarpanel.activeSelf);

		// The captured output must not contain MonoBehaviour.Invoke's message for a method name it
		// cannot find.
		string printed = Printed(() => Run("LevelManager1.Exareached=true", "wait 15"));
		Assert.DoesNotContain("couldn't be called", printed);
		Assert.True(manager.cameraNew.GetComponent<Camera>().enabled);
		Assert.False(manager.cameraOld.GetComponent<Camera>().enabled);
		Assert.True(manager.EndCamera.activeSelf);
		Assert.True(Game.Panels[1].activeSelf);
		Assert.False(Game.Controls[1].activeSelf || Game.Progressbarpanel.activeSelf);
		int reward = int.Parse(Game.Cashtext[0].text);
		// Coins start at 0 here, so the stored total equals the reward, which at level 0 lies
		// between 100 and 299.
		Assert.InRange(reward, 100, 299);
		Assert.Equal(reward, PlayerPrefs.GetInt("coins"));
		Assert.Equal(1, PlayerPrefs.GetInt("Levelunlocked"));
	}

	[Fact]
	public void CountdownRunningOutShowsTheFailPanel() {
		// Setting timecounter to 2 and waiting 4 seconds runs the countdown out; failtri is
		// expected back at false once the fail panel is up.
		Play(0, "GameController.StartGame", "wait 1", "GameController.timecounter=2", "wait 4");
		Assert.True(Game.Panels[2].activeSelf);
		Assert.False(GameController.failtri);
		Assert.False(Game.Panels[0].activeSelf);
		Assert.False(Game.Controls[3].activeSelf);
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void PauseAndHelpHideTheHudAndRestoreIt() {
		Play(0, "GameController.StartGame", "wait 1", "GameController.Pause");
		// Read after Pause; the counter must not move during the paused second.
		float left = Game.timecounter;
		Run("wait 1");
		Assert.True(Game.Panels[3].activeSelf);
		Assert.False(Game.Controls[3].activeSelf);
		Assert.False(Game.Map.activeSelf);
		Assert.Equal(left, Game.timecounter);
		Run("GameController.Resume");
		Assert.False(Game.Panels[3].activeSelf);
		Assert.True(Game.Controls[3].activeSelf && Game.Panels[0].activeSelf && Game.Map.activeSelf && Game.trafficSound.activeSelf);
		Assert.Equal(1, Time.timeScale);

		// cutternButton turns on Controls[1] and the progress bar first, so Help has them to hide
		// and Helpcontinue has them to bring back.
		Run("LevelManager1.cutternButton", "GameController.Help");
		Assert.True(Game.Panels[5].activeSelf);
		Assert.Equal(Game.Objectivelevels[0], Game.Helptxt.text);
		Assert.False(Game.Controls[1].activeSelf || Game.Progressbarpanel.activeSelf);
		Assert.Equal(0, Time.timeScale);
		Run("GameController.Helpcontinue");
		Assert.False(Game.Panels[5].activeSelf);
		Assert.True(Game.Controls[1].activeSelf && Game.Controls[3].activeSelf && Game.Progressbarpanel.activeSelf);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void NextRestartAndMainMenuChangeScene() {
		// Six frames after Next let the new scene run its Start pass; LevelSelected goes from 0 to
		// 1.
		Play(0, "GameController.Next", "wait 0.1");
		Assert.Equal(1, PlayerPrefs.GetInt("LevelSelected"));
		Assert.Equal(1, Game.LevelNo);
		Assert.True(Game.Levels[1].activeSelf);
		Assert.False(Game.Levels[0].activeSelf);

		Run("GameController.StartGame", "wait 1", "GameController.Pause", "GameController.Restart", "wait 0.1");
		Assert.Equal(1, Game.LevelNo);
		Assert.True(Game.Panels[4].activeSelf);
		Assert.False(Game.Panels[3].activeSelf);

		// MainMenu loads scene 0, which builds nothing, so no GameController remains.
		Run("GameController.MainMenu", "wait 0.1");
		Assert.Null(UnityEngine.Object.FindObjectOfType<GameController>());
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void Level3MovesTheSecondTruckOntoTheThird() {
		// Level 3 is a LevelManager1 level (3 % 3 is 0), built with truck 2 at (40, 0, 60).
		Play(3, "GameController.StartGame", "wait 1");
		GameObject[] trucks = LevelManager1._inst.LevelTrucks;
		Vector3 spot = trucks[2].transform.position;
		Run("LevelManager1.Truckreached=true", "wait 5");
		Assert.Equal(spot, trucks[1].transform.position);
		Assert.False(trucks[2].activeSelf);
		Assert.Same(trucks[1], Game.Presentvahicle);
	}

	[Fact]
	public void PathGizmosDrawOneLineLessThanItsPoints() {
		Play(0);
		// The path has three waypoints; the test expects two lines and two wire spheres, with one
		// blue line joining the points at z 10 and 20.
		string[] drawn = Printed(() => Run("gizmos")).Split('\n', StringSplitOptions.RemoveEmptyEntries);
		Assert.Contains("Gizmos.DrawLine (0.0, 0.0, 10.0) (0.0, 0.0, 20.0) RGBA(0, 0, 1, 1)", drawn);
		Assert.Equal(2, Array.FindAll(drawn, l => l.StartsWith("Gizmos.DrawLine")).Length);
		Assert.Equal(2, Array.FindAll(drawn, l => l.StartsWith("Gizmos.DrawWireSphere")).Length);
	}

	[Fact]
	public void SingleStageLevelsCompleteAndAReplayPaysWithoutUnlocking() {
		// Set to 9, so replaying levels 1 and 5 leaves it at 9 and only completing level 9 raises
		// it to 10.
		PlayerPrefs.SetInt("Levelunlocked", 9);
		// Each tuple gives the level, the manager type whose trigger is set, and the vehicle_on
		// index and weather index expected on, with -1 meaning no check; level 5 expects Weather 3
		// and 5, level 9 Weather 0 and 2.
		foreach ((int level, string manager, int vehicle, int weather) in new[] { (1, "LevelManager2", -1, -1), (5, "LevelManager3", 2, 3), (9, "LevelManager7", 4, 0) }) {
			Play(level);
			Assert.True(Game.Panels[4].activeSelf);
			Assert.Equal(Game.Objectivelevels[level], Game.Objectivetxt.text);
			Run("GameController.StartGame", "wait 2");
			// Precision 1 compares to one decimal place: level 5's 170 seconds minus 2 gives 168.
			Assert.Equal(Game.Leveltime[level] - 2, Game.timecounter, 1);
			Assert.True(Game.Controls[3].activeSelf);
			if (vehicle >= 0) {
				Assert.Equal(new[] { vehicle }, Array.FindAll(new[] { 0, 1, 2, 3, 4 }, i => Game.vehicle_on[i].activeSelf));
				Assert.True(Game.Weather[weather].activeSelf && Game.Weather[weather + 2].activeSelf);
			}
			int coins = PlayerPrefs.GetInt("coins");
			// Finishing with 2.5 seconds left freezes the timer text at "2". Coins are not reset
			// between loops, so each reward is checked against the previous total, and the range
			// scales with level + 1, 600 to 1794 at level 5.
			Run("GameController.timecounter=2.5", manager + ".Truckreached=true", "wait 3");
			Assert.True(Game.Panels[1].activeSelf);
			Assert.False(GameController.failtri);
			Assert.Equal("Time Left\n2", Game.TimeTxt.text);
			Assert.InRange(int.Parse(Game.Cashtext[0].text), 100 * (level + 1), 299 * (level + 1));
			Assert.Equal(coins + int.Parse(Game.Cashtext[0].text), PlayerPrefs.GetInt("coins"));
			Assert.Equal(level == 9 ? 10 : 9, PlayerPrefs.GetInt("Levelunlocked"));
		}
	}

	[Fact]
	public void SkipanimOnLevel7ShowsItsObjective() {
		// Level 7's root carries LevelManager2 and LevelManager8; Begin has played one frame
		// before Skipanim.
		Play(7, "GameController.Skipanim");
		// FindGameObjectWithTag skips inactive objects, so null means the intro camera was hidden.
		Assert.Null(GameObject.FindGameObjectWithTag("Startcamera"));
		Assert.False(Game.Skipbtn.activeSelf);
		Assert.True(Game.Panels[4].activeSelf);
		Assert.Equal(Game.Objectivelevels[7], Game.Objectivetxt.text);
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void DrivingControlsHideAndThenRestoreTheControls() {
		// The switch button starts on the Digital sprite; the first press is expected to hide
		// Controls[3] and show Steering, the second to restore both.
		Play(0, "GameController.StartGame", "wait 1", "GameController.DrivingControls");
		Image button = Game.Controlexaswitchbtn.GetComponent<Image>();
		Assert.False(Game.Controls[3].activeSelf);
		Assert.Equal("Steering", button.overrideSprite.name);
		Run("GameController.DrivingControls");
		Assert.True(Game.Controls[3].activeSelf);
		Assert.Equal("Digital", button.overrideSprite.name);
	}
}
