// The host example: does the engine's part for the scripts. It builds each scene in code (blank
// placeholder art), runs its frames and reads commands, one a line, from standard input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// All state here is static. Main reads commands. Frame rebuilds the scene when the loaded level
/// changes, then runs queued calls, Update and FixedUpdate. Show prints the OnGUI output and a
/// state line.
/// </summary>
public class Program {
	static List<GameObject> scene = new List<GameObject>();
	static string sceneName;
	/// <summary>
	/// Held touches by finger id, kept across frames. A touch command adds or moves one and lift
	/// marks it Ended. The next frame shows it Ended once and then removes it.
	/// </summary>
	static Dictionary<int, Touch> touches = new Dictionary<int, Touch>();
	/// <summary>
	/// Commands that need the built scene. Each runs once at the start of the next frame, after any
	/// rebuild and Start but before Update.
	/// </summary>
	static List<Action> queued = new List<Action>();

	static GameObject Make (string name) {
		GameObject obj = new GameObject(name);
		scene.Add(obj);
		return obj;
	}

	static void Send (string message) {
		// Iterates a copy, so an object added to scene during a message can't break the loop.
		foreach (GameObject obj in scene.ToArray())
			obj.SendMessage(message);
	}

	// Destroys the old scene and builds the loaded one.
	static void Build () {
		foreach (GameObject obj in scene)
			UnityEngine.Object.Destroy(obj);
		scene.Clear();
		// Remembered so that Frame rebuilds only when a load command has changed the level name.
		sceneName = Application.loadedLevelName;
		bool race = sceneName == "CarRace" || sceneName == "CarRace2";
		// Every scene gets an Admob object with the banner on; the interstitial is on only in the
		// two race scenes.
		Admob admob = Make("Admob").AddComponent<Admob>();
		admob.showBanner = true;
		admob.showIntetital = race;
		if (sceneName == "LevelSelect") {
			Levels levels = Make("Levels").AddComponent<Levels>();
			levels.lockImg = new Sprite { name = "lock" };
			levels.Loading = Make("Loading");
			levels.Levelsbutton = new Button[6];
			for (int i = 0; i < 6; i++) {
				GameObject button = Make("Button" + (i + 1));
				button.AddComponent<Image>().sprite = new Sprite { name = "level" + (i + 1) };
				levels.Levelsbutton[i] = button.AddComponent<Button>();
			}
		}
		if (race) {
			BusControllerScript controller = Make("Camera").AddComponent<BusControllerScript>();
			// Every public Texture2D field gets a blank texture named after the field, so the GUI
			// printouts say which texture is drawn.
			foreach (FieldInfo field in typeof(BusControllerScript).GetFields())
				if (field.FieldType == typeof(Texture2D))
					field.SetValue(controller, new Texture2D(1, 1) { name = field.Name });
			GameObject bus = Make("Bus");
			InputHandling handling = bus.AddComponent<InputHandling>();
			handling.Speed = 100;
			bus.AddComponent<GameEnd>();
			foreach (string wheel in new[] { "FrontLeft", "FrontRight", "BackLeft", "BackRight" }) {
				// The wheel name picks the fields by reflection: FrontLeft sets
				// FrontLeftWheelCollider and FrontLeftTyre, backed by objects named FrontLeftWheel
				// and FrontLeftTyre. Show relies on the Tyre suffix.
				typeof(InputHandling).GetField(wheel + "WheelCollider").SetValue(handling, Make(wheel + "Wheel").AddComponent<WheelCollider>());
				typeof(InputHandling).GetField(wheel + "Tyre").SetValue(handling, Make(wheel + "Tyre"));
			}
			Make("Rival").AddComponent<GameFailedTrigger>();
		}
	}

	static void Frame () {
		if (Application.loadedLevelName != sceneName) {
			Build();
			Send("Start");
		}
		Input.touches = touches.Values.ToArray();
		foreach (Action action in queued)
			action();
		queued.Clear();
		Send("Update");
		Send("FixedUpdate");
		// A key lasts one frame and is up the next; a touch moves after its first, and a lifted one ends.
		Input.keysUp = Input.keys;
		// A new list rather than Clear, since keysUp now holds the old one.
		Input.keys = new List<KeyCode>();
		foreach (Touch touch in Input.touches) {
			if (touch.phase == TouchPhase.Ended)
				touches.Remove(touch.fingerId);
			// Touch is a class here, so this updates the held touch too; an ended one was already
			// removed from touches.
			touch.phase = TouchPhase.Moved;
		}
	}

	static void Show () {
		Send("OnGUI");
		string state = "scene " + sceneName + ", onGuie " + Admob.onGuie + ", intertialshow " + Admob.intertialshow
			+ ", bannershow/b2/b3/b4 " + string.Join("/", new[] { "bannershow", "b2", "b3", "b4" }.Select(PlayerPrefs.GetInt))
			+ ", success " + Timer.success + ", failed " + Timer.failed + ", shoulPlay " + StartScene.shoulPlay;
		Levels levels = UnityEngine.Object.FindObjectOfType<Levels>();
		if (levels)
			state += ", buttons " + string.Join(" ", levels.Levelsbutton.Select(b => b.image.sprite.name)) + ", Loading " + levels.Loading.activeSelf;
		BusControllerScript controller = UnityEngine.Object.FindObjectOfType<BusControllerScript>();
		if (controller) {
			state += ", accelerator " + controller.AcceleratorPressed + ", brake " + controller.BrakePressed + ", drive " + controller.TransmissionDrive + ", wheel " + controller.SteeringAngle;
			foreach (GameObject obj in scene) {
				WheelCollider wheel = obj.GetComponent<WheelCollider>();
				if (wheel)
					state += ", " + obj.name + " motor " + wheel.motorTorque + " brake " + wheel.brakeTorque + " steer " + wheel.steerAngle;
				else if (obj.name.EndsWith("Tyre"))
					state += ", " + obj.name + " " + obj.transform.localRotation.eulerAngles;
			}
		}
		Console.WriteLine(state);
	}

	public static void Main () {
		Application.LoadLevel("StartScene");
		string line;
		while ((line = Console.ReadLine()) != null) {
			// Text after # is dropped and runs of spaces split once: "touch 1 100 50 # press"
			// gives touch, 1, 100, 50.
			string[] words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			Console.WriteLine("> " + line);
			try {
				switch (words[0]) {
				case "load": Application.LoadLevel(words[1]); break;
				// An unknown key name throws ArgumentException, caught below as a bad command.
				case "key": Input.keys.Add(Enum.Parse<KeyCode>(words[1])); break;
				case "touch":
					int id = int.Parse(words[1]);
					Vector2 position = new Vector2(float.Parse(words[2]), float.Parse(words[3]));
					// A held touch only moves and keeps its phase; a new finger starts as Began.
					if (touches.TryGetValue(id, out Touch held))
						held.position = position;
					else
						touches[id] = new Touch { fingerId = id, position = position, phase = TouchPhase.Began };
					break;
				// Lifting a finger that isn't held throws KeyNotFoundException.
				case "lift": touches[int.Parse(words[1])].phase = TouchPhase.Ended; break;
				// The lambda captures words, so the message name is read when the queued call runs
				// next frame.
				case "click": queued.Add(() => GameObject.Find("Levels").SendMessage(words[1])); break;
				case "enter":
					queued.Add(() => {
						// A fresh object with the given tag: "enter Bus endpoint" hits Bus with a
						// collider tagged endpoint.
						GameObject trigger = Make("Trigger");
						trigger.tag = words[2];
						GameObject.Find(words[1]).SendMessage("OnTriggerEnter", trigger.AddComponent<Collider>());
					});
					break;
				case "rpm":
					foreach (GameObject obj in scene)
						if (obj.GetComponent<WheelCollider>())
							obj.GetComponent<WheelCollider>().rpm = float.Parse(words[1]);
					break;
				case "frame":
					// "frame" runs one frame and "frame 30" runs thirty; zero or a negative count
					// runs none.
					for (int i = words.Length > 1 ? int.Parse(words[1]) : 1; i > 0; i--)
						Frame();
					break;
				case "show": Show(); break;
				default: Console.WriteLine("unknown command: " + words[0]); break;
				}
			} catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is KeyNotFoundException) {
				Console.WriteLine("bad command: " + line);
			}
		}
	}
}
