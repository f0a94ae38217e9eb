// The host's part, as the engine and the main menu would do it: registers the mission scene (1)
// with the objects its scripts reference and an empty main menu (0), selects a level, runs the
// frames and reads typed commands (see README.md).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program {

	/// <summary>
	/// Takes the level from the first argument, 0 when none is given, then runs each input line as
	/// one command until input ends; a failing command is printed and the loop goes on.
	/// </summary>
	public static void Main(string[] args) {
		Begin(args.Length > 0 ? int.Parse(args[0]) : 0);
		for (string line; (line = Console.ReadLine()) != null; ) {
			try {
				Command(line.Trim());
			} catch (Exception e) {
				// GetBaseException unwraps the TargetInvocationException of a reflected call, so
				// the script's own message is shown.
				Console.WriteLine("error: " + e.GetBaseException().Message);
			}
		}
	}

	/// <summary>Selects the level as the main menu would, loads scene 1 and plays its first frame.</summary>
	public static void Begin(int level) {
		// Scene 0 builds nothing, so the main menu leaves no objects; timeScale is reset because
		// it is static and an earlier run may have left it at 0.
		Engine.Scenes[0] = () => { };
		Engine.Scenes[1] = BuildMission;
		Time.timeScale = 1;
		PlayerPrefs.SetInt("LevelSelected", level);
		Application.LoadLevel(1);
		// Load only builds objects; this Frame runs the first Start of every live script.
		Engine.Frame();
	}

	/// <summary>wait S, show, gizmos, Type.Method (a button press) or Type.field=value (a trigger).</summary>
	public static void Command(string line) {
		if (line.StartsWith("wait ")) {
			// Seconds become frames at 60 a second, rounding up: "wait 0.1" plays 6 frames and
			// "wait 0.01" plays 1. With timeScale 0 the frames still run, but scaled time and
			// Invokes stand still.
			double frames = double.Parse(line.Substring(5), CultureInfo.InvariantCulture) * 60;
			for (int i = 0; i < frames; i++) {
				Engine.Frame();
			}
		} else if (line == "show") {
			Show();
		} else if (line == "gizmos") {
			// Iterates over a copy, because creating a GameObject adds to Engine.objects.
			foreach (GameObject o in Engine.objects.ToList()) {
				o.SendMessage("OnDrawGizmos", SendMessageOptions.DontRequireReceiver);
			}
		} else if (line.Contains('.')) {
			// Only the first dot and the first equals sign split the line, so
			// "GameController.timecounter=2.5" gives type GameController, field timecounter and
			// value "2.5".
			string[] member = line.Split(new[] { '.' }, 2);
			string[] assignment = member[1].Split(new[] { '=' }, 2);
			Type type = typeof(Program).Assembly.GetType(member[0], true);
			// A subclass matches too, so "LevelManager2.x" also reaches a LevelManager3; an
			// unknown type name throws.
			object target = UnityEngine.Object.FindObjectOfType(type) ?? throw new InvalidOperationException("no active " + member[0]);
			if (assignment.Length == 2) {
				FieldInfo field = type.GetField(assignment[0]);
				// The text is parsed into the field's type with the invariant culture, "true" for
				// a bool and "2.5" for a float; an unknown field leaves field null, so the access
				// throws.
				field.SetValue(target, Convert.ChangeType(assignment[1], field.FieldType, CultureInfo.InvariantCulture));
			} else {
				// Only a public method without parameters works, and it runs at once, between
				// frames.
				type.GetMethod(member[1]).Invoke(target, null);
			}
		} else if (line != "") {
			Console.WriteLine("unknown command: " + line);
		}
	}

	static void Show() {
		// Text under an inactive panel is skipped; line breaks become spaces so each text prints
		// on one line.
		Console.WriteLine("active: " + string.Join(", ", Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.name)));
		foreach (Text text in Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Text>()).Where(t => t != null)) {
			Console.WriteLine(text.gameObject.name + ": " + text.text.Replace("\n", " "));
		}
		Console.WriteLine(FormattableString.Invariant($"timeScale {Time.timeScale}, coins {PlayerPrefs.GetInt("coins")}, Levelunlocked {PlayerPrefs.GetInt("Levelunlocked")}, LevelSelected {PlayerPrefs.GetInt("LevelSelected")}"));
	}

	/// <summary>
	/// GameController is built first, and Engine.Frame starts scripts in creation order, so its
	/// scripts start before the level managers. The levels are built inactive; a root that is
	/// switched on during a Start pass is started in the same frame.
	/// </summary>
	static void BuildMission() {
		GameController game = Make("GameController").AddComponent<GameController>();
		game.Levels = Many("Levels", 10, false);
		game.Controls = Many("Controls", 4, false);
		// 0 HUD, 1 complete, 2 fail, 3 pause, 4 objective, 5 help
		game.Panels = Many("Panels", 6, false);
		game.Loadedpanels = new GameObject[game.Controls.Length + 4];
		// Level n gets 120 + 10n seconds: 120 for level 0, 210 for level 9.
		game.Leveltime = Enumerable.Range(0, 10).Select(n => 120 + 10 * n).ToArray();
		game.Objectivelevels = Enumerable.Range(0, 10).Select(n => "Level " + (n + 1) + ": deliver the load to the marked point before time runs out").ToArray();
		game.Weather = Many("Weather", 6, false);
		game.vehicle_on = Many("vehicle_on", 5, true);
		// Each TextOn text shows only while its parent is active; here the parent is the complete
		// panel.
		game.Cashtext = new[] { TextOn("Cashtext[0]", game.Panels[1]), TextOn("Cashtext[1]", game.Panels[1]) };
		game.Objectivetxt = TextOn("Objectivetxt", game.Panels[4]);
		game.Helptxt = TextOn("Helptxt", game.Panels[5]);
		game.TimeTxt = TextOn("TimeTxt", game.Panels[0]);
		game.Collissionbar = Make("Collissionbar", null, false);
		game.Collissiontxt = TextOn("Collissiontxt", game.Collissionbar);
		game.Map = Make("Map");
		game.Loading = Make("Loading", null, false);
		game.Progressbarpanel = Make("Progressbarpanel", null, false);
		game.Progressbar = Make("Progressbar", game.Progressbarpanel).AddComponent<Slider>();
		game.Skipbtn = Make("Skipbtn");
		game.trafficSound = Make("trafficSound", null, false);
		game.RCCCamera = Make("RCCCamera", null, false);
		game.Controlexaswitch = Make("Controlexaswitch");
		game.Previouscontrols = Make("Previouscontrols", null, false);
		game.Controlexaswitchimg = new[] { new Sprite { name = "Steering" }, new Sprite { name = "Digital" } };
		game.Controlexaswitchbtn = Make("Controlexaswitchbtn");
		game.Controlexaswitchbtn.AddComponent<Image>().sprite = game.Controlexaswitchimg[1];
		Make("Startcamera").tag = "Startcamera";
		GameObject path = Make("Path");
		path.AddComponent<Gizmopathscript>();
		for (int i = 0; i < 3; i++) {
			// Waypoints at z 0, 10 and 20 under Path.
			Make("Waypoint" + i, path).transform.position = new Vector3(0, 0, 10 * i);
		}
		for (int n = 0; n < 10; n++) {
			BuildLevel(game.Levels[n], n);
		}
	}

	/// <summary>A level root: child 0 the pedestrians, child 1 the start object, and its managers.</summary>
	static void BuildLevel(GameObject root, int n) {
		GameObject pedestrians = Make("Pedestrians", root);
		for (int i = 0; i < 2; i++) {
			Make("Pedestrian" + i, pedestrians).AddComponent<pedistriansmovementscript>().speed = 1.5f;
		}
		Make("StartPoint", root, false);
		// Level 9 is checked first because 9 % 3 is 0. Otherwise levels 1, 4 and 7 get
		// LevelManager2; 2, 5 and 8 get LevelManager3; and 0, 3 and 6 get the truck setup of
		// LevelManager1.
		if (n == 9) {
			root.AddComponent<LevelManager7>();
		} else if (n % 3 == 1) {
			root.AddComponent<LevelManager2>();
		} else if (n % 3 == 2) {
			root.AddComponent<LevelManager3>();
		} else {
			BuildTruckLevel(root.AddComponent<LevelManager1>(), root);
		}
		// LevelManager8.startwait reaches this root's LevelManager2 through GetComponent.
		if (n == 7) {
			root.AddComponent<LevelManager8>();
		}
	}

	static void BuildTruckLevel(LevelManager1 manager, GameObject root) {
		manager.LevelTrucks = Many("LevelTrucks", 3, false, root);
		manager.LevelTrucks[0].AddComponent<Rigidbody>();
		manager.LevelTrucks[1].AddComponent<Rigidbody>();
		Make("TruckCamera", manager.LevelTrucks[1]).AddComponent<Camera>().enabled = false;
		// Only truck 2 is active; its position is the spot the level 3 test expects truck 1 to
		// take.
		manager.LevelTrucks[2].SetActive(true);
		manager.LevelTrucks[2].transform.position = new Vector3(40, 0, 60);
		manager.Reachpos = Many("Reachpos", 2, true, root);
		// Starts hidden with its minimap item disabled; the level 0 test expects both on once the
		// truck is reached.
		manager.Reachpos[1].SetActive(false);
		manager.Reachpos[1].AddComponent<bl_MiniMapItem>().enabled = false;
		manager.Cones = Make("Cones", root, false);
		manager.EndCamera = Make("EndCamera", root, false);
		manager.Exacamera = Make("Exacamera", root, false);
		manager.cameraNew = Make("cameraNew", root);
		manager.cameraNew.AddComponent<Camera>().enabled = false;
		manager.cameraNew.AddComponent<Animator>().enabled = false;
		manager.cameraOld = Make("cameraOld", root);
		manager.cameraOld.AddComponent<Camera>();
		manager.Loading = Make("LevelLoading", root, false).AddComponent<Image>();
	}

	/// <summary>A named placeholder object.</summary>
	static GameObject Make(string name, GameObject parent = null, bool active = true) {
		GameObject made = new GameObject(name);
		if (parent != null) {
			// A child of an inactive parent is inactive in the hierarchy whatever its own flag.
			made.transform.SetParent(parent.transform);
		}
		made.SetActive(active);
		return made;
	}

	static GameObject[] Many(string name, int count, bool active, GameObject parent = null) {
		// Names carry the index, from "Levels[0]" to "Levels[9]".
		return Enumerable.Range(0, count).Select(i => Make(name + "[" + i + "]", parent, active)).ToArray();
	}

	static Text TextOn(string name, GameObject parent) {
		return Make(name, parent).AddComponent<Text>();
	}
}
