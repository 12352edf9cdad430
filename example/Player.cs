/*
 * Builds each of the game's scenes in code and drives them from typed lines, doing the work the
 * Unity player and its editor would. Start gives SceneManager the scene list and Build as its
 * builder, then opens MainMenu. Each later line goes through Do, which turns it into a button
 * call, a key frame, a trigger message, a run of fixed 0.02-second frames, a scene load or a
 * printout. Build makes the objects a scene's scripts expect, and Wire fills a script's empty
 * public fields with objects named like those fields, made on first use by Obj. An error raised by
 * a line is printed instead of ending the run.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using EVP;
using SWS;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part, as the Unity player does it: the build settings' scenes, each built with the objects
/// and fields the scripts use, and the typed lines of README.md.
/// </summary>
public static class Player
{
	/// <summary>Objects that the scenes hold hidden until a script shows them.</summary>
	static readonly string[] Hidden = { "GameCompleteDialog", "GameFailDialog", "GameFailDialog1", "ParkingCamera", "OpenGateButton", "parkingImage", "PauseDialog", "cha", "steeringchecked", "tiltchecked" };

	public static void Start()
	{
		// Indexes follow this order: MainMenu is 0, the two spellings of the environment scene are
		// 3 and 4, and Level1 to Level10 are 5 to 14, so a build index given to LoadScene(int)
		// picks from this list.
		SceneManager.scenes = new[] { "MainMenu", "LevelSelection", "BusSelection", "Evnironment Selection", "Environment Selection" }.Concat(Enumerable.Range(1, 10).Select(level => "Level" + level)).ToArray();
		SceneManager.build = Build;
		// Run only queues the load; LoadPending at the end of Run clears the objects, calls Build
		// and wakes the new scripts.
		Engine.Run(() => SceneManager.LoadScene("MainMenu"));
	}

	public static void Do(string line)
	{
		// Words are split on single spaces, so two spaces in a row give an empty word; an empty
		// line gives one empty word and does nothing.
		string[] words = line.Split(' ');
		try
		{
			switch (words[0])
			{
				case "click":
					// Words after the method are parsed as ints and passed as its arguments, e.g.
					// click LevelSelection LevelButtonClicked 2 calls LevelButtonClicked(2); a
					// missing or non-number word throws and is printed below.
					Send(words[1], words[2], words.Skip(3).Select(word => (object)int.Parse(word)).ToArray());
					break;
				case "key":
					// One 0.02-second frame in which Input.GetKeyDown is true for that key only.
					Engine.Frame(0.02f, Enum.Parse<KeyCode>(words[1]));
					break;
				case "enter":
				case "exit":
					// The second object's Collider is the argument, as a physics trigger would
					// pass it; an object without one is reported rather than sending null.
					Send(words[1], words[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit", Find(words[2]).GetComponent<Collider>() ?? throw new Exception(words[2] + " has no Collider"));
					break;
				case "wait":
					// Seconds become a whole count of 0.02-second frames: wait 1.1 is 55 frames,
					// wait 0.1 is 5, and anything under 0.01 is none.
					for (int frame = (int)Math.Round(float.Parse(words[1]) / 0.02f); frame > 0; frame--)
					{
						Engine.Frame(0.02f);
					}
					break;
				case "load":
					// Substring(5) keeps everything after load and its space, so scene names with
					// spaces, such as Environment Selection, load whole.
					Engine.Run(() => SceneManager.LoadScene(line.Substring(5)));
					break;
				case "show":
					Show();
					break;
				case "":
					break;
				default:
					throw new Exception("the lines are click, key, enter, exit, wait, load and show");
			}
		}
		catch (Exception e)
		{
			// An error from any line ends up here as one printed line, so later lines still run.
			Console.WriteLine("cannot do '" + line + "': " + e.Message);
		}
	}

	/// <summary>
	/// GameObject.Find sees only active objects, so a hidden target is reported as missing.
	/// </summary>
	static GameObject Find(string name) => GameObject.Find(name) ?? throw new Exception("no active object " + name);

	static void Send(string target, string method, params object[] args)
	{
		// Engine.Send returns false when no script on the object has the method; the send still
		// runs a Prepare and any pending scene load.
		if (!Engine.Send(Find(target), method, args))
		{
			Console.WriteLine(target + " has no method " + method);
		}
	}

	static void Show()
	{
		Console.WriteLine("scene " + Application.loadedLevelName + ", timeScale " + Time.timeScale);
		foreach (GameObject go in Engine.objects.Where(go => go.activeInHierarchy))
		{
			Text text = go.GetComponent<Text>();
			Image image = go.GetComponent<Image>();
			// Position and rotation are printed only when not all zero; a default Quaternion is
			// all zero, not the identity.
			Console.WriteLine("  " + go.name + (text == null ? "" : " text \"" + text.text + "\"") + (image == null ? "" : " fill " + image.fillAmount + " enabled " + image.enabled)
				+ (go.transform.position.Equals(default(Vector3)) ? "" : " position " + go.transform.position) + (go.transform.rotation.Equals(default(Quaternion)) ? "" : " rotation " + go.transform.rotation));
		}
		// The file is rewritten on each SetInt and DeleteAll, so it matches the values held in
		// memory.
		Console.WriteLine("PlayerPrefs " + (File.Exists(PlayerPrefs.file) ? string.Join(", ", File.ReadAllLines(PlayerPrefs.file)) : ""));
	}

	static void Build(string scene)
	{
		if (scene == "MainMenu")
		{
			// Both menu scripts go on the one MainMenu object, since Obj without a parent returns
			// the existing object; Wire then gives each script its named objects.
			Wire(Add<MainMenuScriptNew>("MainMenu"));
			Wire(Add<MainMenuAnimationScript>("MainMenu"));
		}
		else if (scene == "LevelSelection")
		{
			// Lock1 to Lock10 in order, one per level.
			Add<LevelSelectionScript>("LevelSelection").locks = Enumerable.Range(1, 10).Select(level => Obj("Lock" + level)).ToArray();
			Add<LevelSelectionScriptScroll>("LevelSelectionScroll");
			Add<AudioSource>("buttonclick");
			Add<Image>("Loading").enabled = false;
			Add<GoogleMobileAdsDemoScript>("GoogleMobileAds");
		}
		else if (scene.StartsWith("Level"))
		{
			// This test comes after the LevelSelection one, which also starts with Level; scenes
			// that match none, such as BusSelection, are left empty.
			Level();
		}
	}

	static void Level()
	{
		GameObject bus = Obj("Bus");
		bus.tag = "Player";
		bus.transform.position = new Vector3(0, 0.5f, 0);
		bus.AddComponent<Collider>();
		bus.AddComponent<Rigidbody>();
		// The door is a child of the bus, so hiding or destroying the bus takes the door along.
		Animator door = Add<Animator>("Door", bus);
		Add<VehicleManager>("VehicleManager").defaultVehicle = bus;
		Add<AudioSource>("LevelFailSound");
		Add<AudioSource>("LevelCompleteSound");
		Add<GoogleMobileAdsDemoScript>("GoogleMobileAds");
		// Five final positions, all hidden; each gets its own end trigger and passengers, since
		// Obj with a parent always makes new children.
		for (int i = 1; i <= 5; i++)
		{
			GameObject final = Add<FinalPositionScript>("bus" + i + "FinalPosition").gameObject;
			final.SetActive(false);
			Add<PassengerEndPositionFinalPosition>("PassengerEndPositionFinalPosition", final);
			Passengers(final);
		}
		// Five parking spots, one per bus number, all hidden, placed 10 apart on x at z 20 and
		// given the same turn.
		for (int i = 1; i <= 5; i++)
		{
			ParkingPositionScript spot = Add<ParkingPositionScript>("bus" + i + "parkingpos");
			spot.gameObject.SetActive(false);
			spot.transform.position = new Vector3(10 * i, 0, 20);
			spot.transform.rotation = new Quaternion(0, 0.6f, 0, 0.8f);
			Obj("Marker", spot.gameObject);
			spot.Characters = Passengers(spot.gameObject);
			Wire(Add<PassengerEndPosition>("PassengerEndPosition", spot.gameObject));
			spot.Buses = new[] { bus };
			spot.busanim = new[] { door.gameObject };
			// Wired last, so only fields still empty get scene-wide objects, and those objects are
			// shared by all five spots.
			Wire(spot);
		}
		GameplayScript gameplay = Add<GameplayScript>("Gameplay");
		gameplay.GameButtons = new[] { Obj("LeftButton"), Obj("RightButton"), Obj("Steering") };
		// Ninety seconds, the limit the timer tests count down from.
		gameplay.LevelTime = 90;
		Wire(gameplay);
		int turn = 0;
		// Each Transform field, already filled by Wire, gets its own rotation (z = 1, 2, 3 and so
		// on), so a copied rotation can be told from an untouched one.
		foreach (FieldInfo wheel in typeof(GameplayScript).GetFields().Where(field => field.FieldType == typeof(Transform)))
		{
			((Transform)wheel.GetValue(gameplay)).rotation = new Quaternion(0, 0, ++turn, 1);
		}
		Wire(Add<ObjectiveDialogScript>("ObjectiveDialog"));
		Wire(Add<PauseMenuScript>("PauseMenu"));
		// Obj finds GameFailDialog if a Wire above already made it; either way it was made hidden,
		// as it is in the Hidden list.
		Add<GameFailScript>("GameFailDialog");
	}

	/// <summary>The Characters group: three passengers who walk when their splineMove is enabled.</summary>
	static GameObject Passengers(GameObject parent)
	{
		GameObject group = Obj("Characters", parent);
		for (int i = 1; i <= 3; i++)
		{
			GameObject passenger = Obj("Passenger" + i, group);
			// Each group repeats the names Passenger1 to Passenger3; GameObject.Find returns the
			// first active one, so only the passengers of the shown spot or final position are
			// reached.
			passenger.tag = "passengers";
			passenger.AddComponent<Collider>();
			passenger.AddComponent<Animator>();
			passenger.AddComponent<splineMove>().enabled = false;
		}
		return group;
	}

	/// <summary>A new child of the parent; without one, the scene's object of that name, made if there is none.</summary>
	static GameObject Obj(string name, GameObject parent = null)
	{
		// The lookup by name ignores whether the object is active, unlike GameObject.Find.
		GameObject go = parent == null ? Engine.objects.Find(o => o.name == name) : null;
		if (go == null)
		{
			// Only objects made here start hidden by the Hidden list; an object found by name
			// keeps its state.
			go = new GameObject(name) { activeSelf = !Hidden.Contains(name) };
			go.transform.SetParent(parent?.transform);
		}
		return go;
	}

	static T Add<T>(string name, GameObject parent = null) where T : Component => Obj(name, parent).AddComponent<T>();

	/// <summary>Fills each of the script's unset object fields, as the editor's inspector does: the object named as the field, with the component it asks for.</summary>
	static T Wire<T>(T script) where T : MonoBehaviour
	{
		// Only public instance fields still null are filled, so fields set before Wire are kept,
		// and fields of other types are left alone.
		foreach (FieldInfo field in typeof(T).GetFields().Where(field => !field.IsStatic && field.GetValue(script) == null))
		{
			if (field.FieldType == typeof(GameObject))
			{
				field.SetValue(script, Obj(field.Name));
			}
			else if (field.FieldType.IsSubclassOf(typeof(Component)))
			{
				GameObject go = Obj(field.Name);
				// Every object has a Transform, so a Transform field gets the named object's own;
				// a Text field on a new object gets a Text whose text is null.
				field.SetValue(script, go.GetComponent(field.FieldType) ?? go.AddComponent(field.FieldType));
			}
		}
		return script;
	}
}
