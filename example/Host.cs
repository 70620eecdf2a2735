// Unity's part, and no more: builds the scene in code, runs the frames, fires the triggers and
// takes the player's typed commands. The program's start.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using VehiclePhysics;

/// <summary>
/// Holds the one scene's handles in static fields, so Build must run before Command, Frame or
/// Screen, and each Build replaces what an earlier one made.
/// </summary>
public static class Host {

	/// <summary>
	/// Seconds per frame: Command turns a duration into Math.Round(seconds / step) frames, so 1
	/// second is 50 frames and a speed of 10 moves the car 0.2 per frame.
	/// </summary>
	const float step = 0.02f;
	public static carControl player;
	static GameObject refuelButton;
	static Text distanceText;
	static AudioSource fuelLowSound;
	public static Animation camel;
	static int frame;
	/// <summary>
	/// Collider pairs that overlapped after the last frame, in scene order, so a trigger message
	/// fires only when a pair starts or stops overlapping.
	/// </summary>
	static HashSet<(Collider, Collider)> touching;

	static void Main() {
		Build();
		System.Console.WriteLine(Screen());
		string line;
		while ((line = System.Console.ReadLine()) != null) {
			System.Console.WriteLine(Command(line));
		}
	}

	/// <summary>Builds a fresh scene and calls Start on every script.</summary>
	public static void Build() {
		// Emptying the scene and coroutine queue and zeroing the clock lets tests call Build again
		// with no objects or timers left from an earlier scene.
		GameObject.scene.Clear();
		MonoBehaviour.coroutines.Clear();
		touching = new HashSet<(Collider, Collider)>();
		frame = 0;
		Time.time = 0f;
		Time.deltaTime = step;

		GameObject car = Make("car", "car", 0f, 0.5f, 0f, null, 2f, 4f);
		car.AddComponent<Rigidbody>();
		// Frame lets the car move only while this peak torque stays above zero.
		Engine engine = car.AddComponent<VPVehicleController>().engine;
		engine.peakRpm = 6000f;
		engine.peakRpmTorque = 400f;
		player = car.AddComponent<carControl>();

		player.smallCarandTurksParentGameObject = Make("smallCarandTurksParent", "Untagged", 0f, 0f, 0f);
		for (int i = 0; i < player.smallcar1.Length; i++) {
			// Lanes at x -3, 0 and 3: the cars at z 50 and 110 are in the player's lane.
			player.smallcar1[i] = Make("smallcar" + (i + 1), "AI", i % 3 * 3f - 3f, 0.8f, 30f + 20f * i, player.smallCarandTurksParentGameObject, 2f, 4f);
			player.smallcar1[i].AddComponent<AIcontrol>();
			player.smallcar1[i].AddComponent<smallCarMove>();
		}
		// The triggers 150 ahead of and behind the car each sit under their own parent, 30 wide
		// across the lanes and 1 long.
		player.parnetSmallCarTop = Make("parnetSmallCarTop", "Untagged", 0f, 0.7f, 150f);
		Make("ColiderSmallCar", "ColiderSmallCar", 0f, 0.7f, 150f, player.parnetSmallCarTop, 30f, 1f);
		player.parnetSmallCarDown = Make("parnetSmallCarDown", "Untagged", 0f, 0.7f, -150f);
		Make("ColiderSmallCarDown", "ColiderSmallCarDown", 0f, 0.7f, -150f, player.parnetSmallCarDown, 30f, 1f);

		player.fastCar = Make("fastCar", "Untagged", -8f, 0.7f, -40f);
		for (int i = 0; i < player.fastCarArray.Length; i++) {
			player.fastCarArray[i] = Make("fastCarModel" + (i + 1), "Untagged", -8f, 0.7f, -40f, player.fastCar);
		}

		// Road pieces sit 110 apart from z -110 to 220; the recycle triggers start at z 100, ahead
		// of the car, and z -30, behind it.
		player.road1R = Make("road1R", "Untagged", 0.1f, 0.03f, -110f);
		player.road2L = Make("road2L", "Untagged", 0.1f, 0.03f, 0f);
		player.road3R = Make("road3R", "Untagged", 0.1f, 0.03f, 110f);
		player.road4L = Make("road4L", "Untagged", 0.1f, 0.03f, 220f);
		Make("Collider1ToRePosRoad", "Collider1ToRePosRoad", 0.1f, 0.03f, 100f, null, 30f, 1f);
		Make("Collider2ToRePosRoad", "Collider2ToRePosRoad", 0.1f, 0.03f, -30f, null, 30f, 1f);

		// With the car 4 long and this trigger 10 long, Overlap finds them touching while the
		// car's z is strictly between 33 and 47.
		GameObject gasStation = Make("GasStation", "Gas", 0f, 0f, 40f);
		Make("PlayerWantGas", "PlayerWantGas", 0f, 0f, 40f, gasStation, 20f, 10f);

		refuelButton = Make("refuelButton", "Untagged", 0f, 0f, 0f);
		refuelButton.SetActive(false);
		Make("firstScript", "firstScriptInScene", 0f, 0f, 0f).AddComponent<carPlayerContrl>().showGasButton = refuelButton;

		distanceText = Make("DistanceText", "Distance", 0f, 0f, 0f).AddComponent<Text>();
		player.speedText = Make("speedText", "Untagged", 0f, 0f, 0f).AddComponent<Text>();
		player.speedText.text = "0";
		player.fuleImage = Make("fuelImage", "Untagged", 0f, 0f, 0f).AddComponent<Image>();
		player.FuleOverShowPanel = Make("fuelOverPanel", "Untagged", 0f, 0f, 0f);
		player.FuleOverShowPanel.SetActive(false);
		Make("AIHorn", "AIHorn", 0f, 0f, 0f).AddComponent<AudioSource>();
		fuelLowSound = Make("FuelLowSound", "Fuel_low_sound", 0f, 0f, 0f).AddComponent<AudioSource>();
		camel = Make("camel", "Untagged", 12f, 0f, 60f).AddComponent<Animation>();
		camel.gameObject.AddComponent<MoveCamel>();

		// Start goes out only after every object exists, so each script's Start can reach any
		// other object.
		Send("Start");
	}

	/// <summary>
	/// Adds a box collider only when width is above zero, 10 tall so height never keeps two boxes
	/// apart; size is the full extent, which Overlap halves.
	/// </summary>
	static GameObject Make(string name, string tag, float x, float y, float z, GameObject parent = null, float width = 0f, float length = 0f) {
		GameObject made = new GameObject(name) { tag = tag };
		if (parent != null) made.transform.parent = parent.transform;
		made.transform.position = new Vector3(x, y, z);
		if (width > 0f) made.AddComponent<Collider>().size = new Vector3(width, 10f, length);
		return made;
	}

	/// <summary>Runs one typed command and returns what the screen then shows, or what it takes.</summary>
	public static string Command(string line) {
		string[] words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
		float speed, seconds;
		// drive needs exactly two numbers in invariant format; drive 100 1.2 runs 60 frames at 2
		// each, 120 in all, while zero or negative seconds run no frame but still return the
		// screen.
		if (words.Length == 3 && words[0] == "drive"
			&& float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out speed)
			&& float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) {
			for (int i = 0; i < System.Math.Round(seconds / step); i++) Frame(speed);
		} else if (words.Length == 1 && words[0] == "refuel") {
			// The button's click calls reFullFule, as it is wired in the scene.
			if (refuelButton.activeSelf) player.reFullFule();
		} else {
			// Anything else, a malformed drive included, gets this help text instead of the
			// screen.
			return "commands: drive SPEED SECONDS (m/s, negative reverses) | refuel";
		}
		return Screen();
	}

	/// <summary>One frame: FixedUpdate, the car moved and the triggers fired, Update, due coroutines.</summary>
	static void Frame(float speed) {
		// Time advances before any script runs, so frame 50 reads 1.0 and coroutines come due
		// against this frame's time.
		Time.time = ++frame * step;
		Rigidbody body = player.GetComponent<Rigidbody>();
		bool engineRuns = player.GetComponent<VPVehicleController>().engine.peakRpmTorque > 0f;
		// Velocity is set before FixedUpdate and read back after it, so a script changing it in
		// FixedUpdate changes how far the car goes this frame.
		body.velocity = engineRuns ? player.transform.forward * speed : new Vector3(0f, 0f, 0f);
		Send("FixedUpdate");
		player.transform.position = player.transform.position + body.velocity * step;

		// Only active objects with a collider take part, and each unordered pair is checked once
		// by keeping j above i.
		List<Collider> colliders = GameObject.scene.Where(o => o.activeSelf).Select(o => o.GetComponent<Collider>()).Where(c => c != null).ToList();
		for (int i = 0; i < colliders.Count; i++) {
			for (int j = i + 1; j < colliders.Count; j++) {
				Collider a = colliders[i], b = colliders[j];
				bool overlap = Overlap(a, b);
				if (overlap == touching.Contains((a, b))) continue;
				string message = overlap ? "OnTriggerEnter" : "OnTriggerExit";
				if (overlap) touching.Add((a, b)); else touching.Remove((a, b));
				a.gameObject.SendMessage(message, b);
				b.gameObject.SendMessage(message, a);
			}
		}

		// Update runs after the triggers, so it sees what this frame's enter and exit messages
		// changed; due coroutines run last.
		Send("Update");
		MonoBehaviour.RunDueCoroutines();
	}

	/// <summary>
	/// Boxes overlap when their centres are closer than half the summed sizes on every axis; the
	/// strict comparison means boxes that only touch do not overlap.
	/// </summary>
	static bool Overlap(Collider a, Collider b) {
		Vector3 apart = a.transform.position - b.transform.position;
		Vector3 reach = (a.size + b.size) * 0.5f;
		return System.Math.Abs(apart.x) < reach.x && System.Math.Abs(apart.y) < reach.y && System.Math.Abs(apart.z) < reach.z;
	}

	static void Send(string message) {
		// The active objects are listed once, before any receives the message, so scripts that
		// change the scene mid-broadcast don't change who gets it.
		foreach (GameObject o in GameObject.scene.Where(o => o.activeSelf).ToList()) o.SendMessage(message);
	}

	/// <summary>
	/// One line of what the player sees: the fuel shows its sprite's name or none, and z has one
	/// decimal, as in z 120.0.
	/// </summary>
	public static string Screen() {
		string fuelSprite = player.fuleImage.sprite == null ? "none" : player.fuleImage.sprite.name;
		return "speed " + player.speedText.text
			+ " | distance " + distanceText.text
			+ " | fuel " + fuelSprite
			+ " | fuel over " + (player.FuleOverShowPanel.activeSelf ? "shown" : "hidden")
			+ " | refuel button " + (refuelButton.activeSelf ? "shown" : "hidden")
			+ " | low fuel sound " + (fuelLowSound.isPlaying ? "playing" : "off")
			+ " | camel " + camel.clip
			+ " | z " + player.transform.position.z.ToString("0.0", CultureInfo.InvariantCulture);
	}
}
