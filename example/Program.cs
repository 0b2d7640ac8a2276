// The start: plays the engine's part for the game's scripts. It builds in code the scene that the
// game's scene would hold, then reads commands from standard input, one a line (see README.md).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program {

	static Dictionary<string, GameObject> objects = new Dictionary<string, GameObject> ();

	static string[] panels = { "MissionPanel", "MissionComplete", "MissionFailed", "ChallanPanel", "PauseMenu", "Loading" };

	public static void Main(){
		Build ();
		string line;
		while ((line = Console.ReadLine ()) != null)
			Command (line);
	}

	static GameObject Make(string name, Transform parent = null, bool active = true){
		var go = new GameObject (name);
		go.transform.parent = parent;
		go.SetActive (active);
		objects [name] = go;
		return go;
	}

	static T Make<T>(string name, Transform parent = null) where T : Component, new(){
		return Make (name, parent).AddComponent<T> ();
	}

	static Text Label(string name, string text = "0 / 0"){
		var label = Make<Text> (name);
		label.text = text;
		return label;
	}

	/// <summary>
	/// The scene: the mission controller and all it names, the UI buttons' scripts with the objects
	/// they take, and the player.
	/// </summary>
	public static void Build(){
		objects.Clear ();
		var logic = Make<LogicController> ("LogicController");
		logic.transform.position = new Vector3 (0, 0, 20);
		logic.missionText = Label ("MissionText", "");
		logic.timeText = Label ("TimeText", "");
		logic.hitAndRun = Label ("HitAndRun");
		logic.noParking = Label ("NoParking");
		logic.crossedRedLine = Label ("CrossedRedLine");
		logic.overspeeding = Label ("Overspeeding");
		logic.trafficJam = Label ("TrafficJam");
		logic.onewayLane = Label ("OnewayLane");
		logic.missionPanel = Make ("MissionPanel", null, false);
		logic.missionComplete = Make ("MissionComplete", null, false);
		logic.missionFailed = Make ("MissionFailed", null, false);
		logic.challanButton = Make ("ChallanButton");
		logic.challanPanel = Make ("ChallanPanel", null, false);
		logic.closeChallanPanelButton = Make ("CloseChallanPanelButton", logic.challanPanel.transform);
		logic.bustedFill = Make<Image> ("BustedFill");
		logic.bikeSiren = Make<PoliceLights> ("Bike");
		logic.bikeSiren.redLight = Make ("RedLight", logic.bikeSiren.transform);
		logic.bikeSiren.blueLight = Make ("BlueLight", logic.bikeSiren.transform);
		logic.arrow = Make ("Arrow", logic.bikeSiren.transform).transform;
		logic.arrow_2 = Make ("Arrow_2", logic.bikeSiren.transform).transform;
		logic.arrow_2.position = new Vector3 (0, 2, 0);
		// Prefabs are assets, not scene objects: they wait under an inactive holder.
		var prefabs = Make ("Prefabs", null, false).transform;
		for (int i = 1; i <= 6; i++) {
			var mission = Make ("Mission" + i, prefabs);
			mission.tag = "Mission" + i;
			Make ("Agent", mission.transform).transform.position = new Vector3 (10 * i, 0, 30);
			Make<MissionComplete> ("Goal", mission.transform);
			logic.missionsPref.Add (mission);
		}
		var ui = Make<UIController> ("UI").gameObject;
		ui.AddComponent<PrivacyPolicy> ();
		ui.AddComponent<exit> ();
		Make ("PauseMenu", null, false);
		Make ("Loading", null, false);
		Make<Collider> ("Player").gameObject.tag = "Player";
	}

	public static void Command(string line){
		var words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		try {
			switch (words.FirstOrDefault ()) {
			case "wait":
				Engine.Run (float.Parse (words [1]));
				break;
			case "reach":
				Object.FindObjectOfType<MissionComplete> ().gameObject.SendMessage ("OnTriggerEnter", objects ["Player"].GetComponentInChildren<Collider> ());
				break;
			case "click":
				Click (words [1], words.ElementAtOrDefault (2));
				break;
			case "show":
				Show ();
				break;
			default:
				Console.WriteLine ("Unknown command: " + line);
				break;
			}
		} catch (Exception e) {
			Console.WriteLine ("Cannot do \"" + line + "\": " + e.GetBaseException ().Message);
		}
	}

	/// <summary>
	/// What a UI button's OnClick does: Type.Method on the scene's component of that type, or the
	/// static method of that class, with the argument as a number, a scene object or a string.
	/// </summary>
	static void Click(string target, string argument){
		var names = target.Split ('.');
		var type = typeof(LogicController).Assembly.GetType (names [0]);
		var method = type.GetMethod (names [1]);
		var parameter = method.GetParameters ().Select (p => p.ParameterType).FirstOrDefault ();
		object value = parameter == typeof(int) ? int.Parse (argument) : parameter == typeof(GameObject) ? objects [argument] : argument;
		method.Invoke (method.IsStatic ? null : Object.FindObjectOfType (type), parameter == null ? null : new [] { value });
	}

	static void Show(){
		var logic = Object.FindObjectOfType<LogicController> ();
		Console.WriteLine (logic.missionText.text);
		Console.WriteLine (logic.timeText.text);
		Console.WriteLine ("Panels on: " + string.Join (", ", panels.Where (p => objects [p].activeSelf)));
		foreach (var label in new [] { logic.hitAndRun, logic.noParking, logic.crossedRedLine, logic.overspeeding, logic.trafficJam, logic.onewayLane })
			Console.WriteLine (label.name + ": " + label.text);
		Console.WriteLine ("Siren: " + (logic.bikeSiren.activeLight ? "on" : "off"));
		foreach (var arrow in new [] { logic.arrow, logic.arrow_2 })
			Console.WriteLine (arrow.name + (arrow.gameObject.activeSelf ? " points " + arrow.forward : ": off"));
	}
}
