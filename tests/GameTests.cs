/*
 * Checks the scripts by driving the scene through Host.Command and reading positions, the screen
 * line and printed output. The constructor sends console output to a fresh StringWriter before
 * Build, so assertions on printed text see only this test's lines. Z, Tagged and MoveTo read, find
 * and reposition objects along z, keeping x and y.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test plays the example's scene, built afresh, through the scripts' own code. The scene is
/// static, so the tests stay in this one class and run one at a time.
/// </summary>
public class GameTests {

	readonly StringWriter output = new StringWriter();
	readonly carControl player;

	public GameTests() {
		System.Console.SetOut(output);
		Host.Build();
		player = Host.player;
	}

	static float Z(GameObject o) { return o.transform.position.z; }

	static GameObject Tagged(string tag) { return GameObject.FindGameObjectWithTag(tag); }

	static void MoveTo(GameObject o, float z) {
		o.transform.position = new Vector3(o.transform.position.x, o.transform.position.y, z);
	}

	[Fact]
	public void TrafficMovesEachFrameAtItsOwnSpeed() {
		// One second is 50 frames: the top trigger gains 0.2 a frame, the bottom 0.16, the small
		// cars' parent 0.2 and the fast car 0.5.
		Host.Command("drive 0 1");
		Assert.Equal(160f, Z(player.parnetSmallCarTop), 1);
		Assert.Equal(-142f, Z(player.parnetSmallCarDown), 1);
		Assert.Equal(10f, Z(player.smallCarandTurksParentGameObject), 1);
		Assert.Equal(-15f, Z(player.fastCar), 1);
	}

	[Fact]
	public void SpeedShowsWholeKmhAlongTheForwardAxis() {
		// -5 m/s times 3.6 gives -18 km/h.
		Assert.Contains("speed -18 |", Host.Command("drive -5 1"));
	}

	[Fact]
	public void DistanceStartsAt430AndDropsOnAForwardRecycle() {
		Assert.Contains("distance 430 |", Host.Screen());
		// 60 frames at 2 each end at z 120, past 97.5, where the car first overlaps the front
		// trigger at 100.
		Assert.Contains("distance 429 |", Host.Command("drive 100 1.2"));
	}

	[Fact]
	public void ForwardRecycleMovesRoadAndFrontTriggerAheadAndRearTriggerBehind() {
		Host.Command("drive 100 1.2");
		// Taking off the 442.7 the road jumped leaves the car's z at the recycle, which must fall
		// between 97 and 100.
		float pos = Z(player.road1R) - 442.7f;
		Assert.InRange(pos, 97f, 100f);
		Assert.Equal(Z(player.road1R), Z(Tagged("Collider1ToRePosRoad")));
		Assert.Equal(pos - 30f, Z(Tagged("Collider2ToRePosRoad")), 1);
		Assert.Equal(2, player.fullCounter);
	}

	[Fact]
	public void BackwardRecycleMovesRoadAndRearTriggerBehindAndFrontTriggerAhead() {
		// 150 frames of -0.2 reach z -30; the car first overlaps the rear trigger below -27.5,
		// printing Distance1 = -1 while the screen keeps 430.
		string screen = Host.Command("drive -10 3");
		float pos = Z(player.road1R) + 442.7f;
		Assert.InRange(pos, -28f, -27f);
		Assert.Equal(Z(player.road1R), Z(Tagged("Collider2ToRePosRoad")));
		Assert.Equal(pos + 20f, Z(Tagged("Collider1ToRePosRoad")), 1);
		Assert.Contains("Distance1 = -1", output.ToString());
		Assert.Contains("distance 430 |", screen);
		Assert.Equal(2, player.fullCounter);
	}

	[Fact]
	public void TrafficRecycleAheadMovesCarsLevelOrBehindAndKeepsCarsAhead() {
		GameObject[] cars = player.smallcar1;
		// The car at 0 is level, the others but cars[1] behind, and the top trigger parked at z 2
		// overlaps the player's car (2 < 2.5) on the next frame.
		MoveTo(cars[0], 0f);
		MoveTo(cars[1], 60f);
		for (int i = 2; i < cars.Length; i++) MoveTo(cars[i], -20f);
		MoveTo(player.parnetSmallCarTop, 2f);
		Host.Command("drive 0 0.02");
		// cars[1], ahead at 60, only takes its frame's 0.2; the top trigger lands at 150 plus its
		// 0.2 step.
		Assert.Equal(60.2f, Z(cars[1]), 1);
		for (int i = 0; i < cars.Length; i++) if (i != 1) Assert.InRange(Z(cars[i]), 80f, 180.2f);
		Assert.InRange(Z(player.fastCar), 80.5f, 120.5f);
		Assert.Equal(150.2f, Z(player.parnetSmallCarTop), 1);
		Assert.Equal(-149.84f, Z(player.parnetSmallCarDown), 1);
	}

	[Fact]
	public void FastCarAheadStaysOnAForwardRecycle() {
		MoveTo(player.fastCar, 50f);
		MoveTo(player.parnetSmallCarTop, 2f);
		Host.Command("drive 0 0.02");
		Assert.Equal(50.5f, Z(player.fastCar), 1);
	}

	[Fact]
	public void TrafficRecycleBehindMovesCarsLevelOrAheadAndTheFastCarWhereverItIs() {
		GameObject[] cars = player.smallcar1;
		// Here cars ahead or level go behind, cars[1] at -60 stays put, and the top trigger ends
		// at 200.2, which is 200 plus its step.
		MoveTo(cars[1], -60f);
		MoveTo(player.fastCar, 50f);
		MoveTo(player.parnetSmallCarDown, -2f);
		Host.Command("drive 0 0.02");
		Assert.Equal(-59.8f, Z(cars[1]), 1);
		for (int i = 0; i < cars.Length; i++) if (i != 1) Assert.InRange(Z(cars[i]), -180f, -79.8f);
		Assert.InRange(Z(player.fastCar), -99.5f, -49.5f);
		Assert.Equal(200.2f, Z(player.parnetSmallCarTop), 1);
		Assert.Equal(-149.84f, Z(player.parnetSmallCarDown), 1);
	}

	[Fact]
	public void FuelGaugeStepsOnEachRecycleAndRunningOutStopsTheCar() {
		// Each drive passes one more forward recycle: counts 3, 2, 1, 0, then past 0.
		Assert.Contains("fuel 3 |", Host.Command("drive 100 1.2"));
		Assert.Contains("fuel 4 | fuel over hidden | refuel button hidden | low fuel sound off", Host.Command("drive 100 4.4"));
		Assert.Contains("fuel fLow | fuel over hidden | refuel button hidden | low fuel sound playing", Host.Command("drive 100 4.4"));
		Assert.Contains("fuel fLow | fuel over hidden", Host.Command("drive 100 4.4"));
		// The station stays at 40 until fuel runs out, then sits 142.7 behind the front trigger.
		Assert.Equal(40f, Z(Tagged("Gas")));
		Assert.Contains("fuel fLow | fuel over shown", Host.Command("drive 100 4.4"));
		Assert.Equal(Z(Tagged("Collider1ToRePosRoad")) - 142.7f, Z(Tagged("Gas")), 1);
		// Frame keeps the car still only when the engine's peak torque is no longer above zero, so
		// an unchanged z shows the engine was cut.
		float stopped = Z(player.gameObject);
		Host.Command("drive 100 1");
		Assert.Equal(stopped, Z(player.gameObject));
	}

	[Fact]
	public void RefuelButtonShowsAtTheStationAndRefills() {
		// 3.5 seconds at 10 puts the car at z 35, inside the station's 33 to 47 overlap range.
		Assert.Contains("refuel button shown", Host.Command("drive 10 3.5"));
		player.fullCounter = 0;
		player.fule(false);
		player.fule(false);
		Assert.Contains("fuel 3 | fuel over hidden", Host.Command("refuel"));
		Assert.Equal(3, player.fullCounter);
		float atStation = Z(player.gameObject);
		Host.Command("drive 10 1");
		Assert.Equal(atStation + 10f, Z(player.gameObject), 1);
	}

	[Fact]
	public void RefuelButtonHidesOnLeavingTheStation() {
		Host.Command("drive 10 3.5");
		// Two more seconds reach z 55, past 47, so the exit trigger hides the button.
		Assert.Contains("refuel button hidden", Host.Command("drive 10 2"));
	}

	[Fact]
	public void BumpedAICarIsNudgedLetGoAndTakenBack() {
		GameObject ai = player.smallcar1[1];
		// At z 3 in the player's lane the AI car overlaps the player's car (3 < 4); it stays
		// unparented after 0.52 s and is back under its parent after 1.02 s.
		MoveTo(ai, 3f);
		Host.Command("drive 0 0.02");
		Assert.Equal(0.03f, ai.transform.position.x, 3);
		Assert.Null(ai.transform.parent);
		Host.Command("drive 0 0.5");
		Assert.Null(ai.transform.parent);
		Host.Command("drive 0 0.5");
		Assert.Same(player.smallCarandTurksParentGameObject.transform, ai.transform.parent);
	}

	[Fact]
	public void AIcontrolReportsOnlyTheCarTag() {
		// Parking the top trigger on the first AI car makes it touch something not tagged car,
		// which prints nothing; touching the player's car does.
		MoveTo(player.parnetSmallCarTop, Z(player.smallcar1[0]));
		Host.Command("drive 0 0.02");
		Assert.DoesNotContain("Move--- Away", output.ToString());
		MoveTo(player.smallcar1[1], 3f);
		Host.Command("drive 0 0.02");
		Assert.Contains("Move--- Away", output.ToString());
	}

	[Fact]
	public void CamelLiesDownThenRestsLyingInALoopFrom7Seconds() {
		// 6.9 seconds is 345 frames, still before 7; 0.3 more passes it.
		Assert.Contains("camel Lie Down", Host.Command("drive 0 6.9"));
		Assert.Contains("camel Rest Lying", Host.Command("drive 0 0.3"));
		Assert.Equal(WrapMode.Loop, Host.camel["Rest Lying"].wrapMode);
	}
}
