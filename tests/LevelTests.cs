/*
 * Plays the level through command strings handed to Do. Each test calls PlayLevel, puts the robot
 * on named objects or coordinates, runs frames or seconds, clicks, and sets keys and axes. It then
 * asserts on the robot's pose, passed badges, the message board, screen lines, played media and
 * the loaded scene. Charge, Crystals and Fuel bundle errands that many tests repeat. Waits such as
 * "seconds 4.1" are a pad's hold time plus a margin, so a changed duration must be matched here.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The level, played through the player's typed commands.</summary>
public class LevelTests : Game
{
	/// <summary>
	/// Assumes one object of type T in the level; with several, any one of them may be the one
	/// asserted on.
	/// </summary>
	static T Find<T>() where T : Object { return Object.FindObjectOfType<T>(); }
	static GameObject Tool(string name) { return Robot.transform.FindInChildren(name).gameObject; }
	/// <summary>
	/// GameObject.Find sees only active objects, so a hidden or missing marker throws here instead
	/// of giving a position.
	/// </summary>
	static Vector3 At(string name) { return GameObject.Find(name).transform.position; }
	/// <summary>
	/// Matches a substring in every board entry, so Board("Delivered: 2") passes for "Crystals
	/// Delivered: 2".
	/// </summary>
	static bool Board(string text) { return OperationResetGlobalVars._MessageBoard.Any(m => m.Contains(text)); }
	/// <summary>
	/// Entries in EngineHost.Played carry a kind prefix, so names are passed as "sound VoiceOver9"
	/// or "movie Intro".
	/// </summary>
	static bool Heard(string name) { return EngineHost.Played.Contains(name); }

	// Each zone's charge cube carried onto its pad for the 4 s the pad takes.
	static void Charge(params int[] zones)
	{
		// Zones are charged in the order given, and the two frames let the cube's pickup register
		// before the robot is put on the pad.
		foreach (int n in zones)
			Do("place ChargeCube " + n, "frames 2", "place ChargePad " + n, "seconds 4.1");
	}

	// Two crystals vacuumed up and dropped on the crystal pad, then off the pad.
	static void Crystals(int a, int b)
	{
		// The vacuum holds two crystals at most, so a and b must be crystals not yet taken. The
		// robot leaves the pad for 280, 0.5, 20 before the tool is switched off.
		Do("tool on", "place Crystal " + a, "frames 2", "place Crystal " + b, "frames 2", "place CrystalPad", "seconds 4.1",
			"place 280 0.5 20", "frames 2", "tool off");
	}

	// A barrel taken by the gripper, let go on the fuel pad, delivered 5 s later.
	static void Fuel(int i)
	{
		// The caller must pick the gripper first. "tool off" over the pad lets the barrel go, and
		// the 5.1 s covers its delivery.
		Do("tool on", "place Fuel " + i, "frames 2", "place FuelPad", "frames 2", "tool off", "seconds 5.1");
	}

	[Fact]
	public void RobotOfTheMenuStandsAtTheStartPointWithTheSelectedTool()
	{
		// The robot picked on the menu before PlayLevel is the one the level starts with, holding
		// the vacuum.
		Do("click ROBOT", "click BUGGY BOT");
		PlayLevel();
		Assert.Equal("Buggy Bot", Robot.name);
		Assert.Equal(At("StartingPoint-Zone1-0"), Robot.transform.position);
		Assert.True(Tool("Vacuum").activeSelf && !Tool("Gripper").activeSelf);
		Charge(1);
		// Picking a new start point keeps the tool chosen with the gripper button, so the robot
		// arrives at Zone1-1 still holding the gripper.
		Do("click GripperButtonStyle", "click DASHBOARD", "click MapUI_SP #1", "frames 2");
		Assert.Equal(At("StartingPoint-Zone1-1"), Robot.transform.position);
		Assert.True(Tool("Gripper").activeSelf && !Tool("Vacuum").activeSelf);
	}

	[Fact]
	public void CamerasSwitchByButtonAndKeyAndFollowTheirInput()
	{
		LevelInfo.TeamColor = AllianceColor.Blue;
		PlayLevel();
		var sw = Find<SwitchCamera>();
		var orbit = Find<MouseOrbitImproved>();
		var plan = Find<StaticZoomRobotFollow>();
		Assert.Equal(At("DriverBlue"), Find<DriverCamera>().transform.position);
		Do("place 60 0.5 0", "seconds 1");
		Assert.True(Mathf.Abs(sw.MovingCamera.transform.position.x - 60) < 1 && sw.MovingCamera.enabled);
		// Axis values stay set until changed, so the scroll is put back to 0 after two frames of
		// zoom; a held value would act on every later frame.
		Do("click ttCam2", "frames 1", "axis Mouse ScrollWheel 0.01", "frames 2", "axis Mouse ScrollWheel 0");
		Assert.True(sw.StaticCamera.enabled && !sw.MovingCamera.enabled);
		Assert.Equal(60, plan.transform.position.x);
		Assert.Equal(0.5f, plan.camera.orthographicSize);
		Do("key Alpha3", "frames 1", "button 0 down", "axis Mouse X 1", "frames 2");
		Assert.True(orbit.enabled && orbit.x > -90);
		Assert.True(Find<BirdsEyeCamera>().transform.position.z < 0);
		Do("button 0 up", "key Alpha4", "frames 1");
		Assert.True(sw.DriverCamera.enabled && !sw.MovingCamera.enabled);
		Do("point ttCam3");
		Assert.True(Shows("<tooltipCam3>"));
	}

	[Fact]
	public void ControlOnlyInUnlockedZonesAndNotWhileProgrammed()
	{
		PlayLevel();
		// Before zone 1 is charged, driving input leaves the robot on its start point.
		Do("axis Vertical 1", "seconds 0.5", "axis Vertical 0");
		Assert.Equal(At("StartingPoint-Zone1-0"), Robot.transform.position);
		Charge(1);
		// From x 97, a second of Horizontal turns the robot and Vertical drives it against a bound
		// near x 100. It overshoots that bound by under 0.2 and falls back once the axis is
		// released.
		Do("place 97 0.5 0", "axis Horizontal 1", "seconds 1", "axis Horizontal 0", "axis Vertical 1", "seconds 1.5");
		Assert.True(Robot.transform.position.x < 100.2f);
		Do("axis Vertical 0", "seconds 0.5");
		Assert.True(Robot.transform.position.x < 100);
		// While programmed, manual reverse is ignored. The axis value stays -1, so switching
		// program off lets it act and the robot backs below 98.
		Do("program on", "axis Vertical -1", "seconds 0.5");
		Assert.True(Robot.transform.position.x > 99.9f);
		Do("program off", "seconds 0.5");
		Assert.True(Robot.transform.position.x < 98);
		var driven = Robot.transform.position;
		Do("program on", "seconds 1");
		Assert.Equal(driven, Robot.transform.position);
	}

	[Fact]
	public void ChargeHeldOnItsPadUnlocksTheZoneAndLeavingEarlyCancels()
	{
		PlayLevel();
		// Leaving the pad 2 s into its 4 s hold cancels the charge, and the 3 s spent away show it
		// does not complete on its own.
		Do("place ChargeCube 1", "frames 2", "place ChargePad 1", "seconds 2", "place 40 0.5 0", "seconds 3");
		Assert.True(Logged("discharge pad cancled") && !Passed("RVW-ORST-2-ZONE-1"));
		// The robot still holds the cube, so going back for a full hold unlocks zone 1 and sets
		// the dashboard to blink.
		Do("place ChargePad 1", "seconds 4.1");
		Assert.True(Passed("RVW-ORST-2-ZONE-1") && Passed("RVW-ORST-1-CHARGE-1") && OperationResetGlobalVars._BlinkDashBoard);
		Assert.True(Shows("<ChargeBadge>") && Shows("pick one on the DASHBOARD map"));
		Charge(2);
		Assert.True(Passed("RVW-ORST-2-ZONE-2") && Passed("RVW-ORST-1-CHARGE-2") && Shows("Run the vacuum over crystals"));
		// The board holds exactly these four lines in this order: cube 2 unlocks the sector named
		// THREE, and nothing else is written during these steps.
		Assert.Equal(new[] { "Picked Up the Charge Cube", "Good Job! You have Unlocked SECTOR ONE",
			"Picked Up the Charge Cube", "Good Job! You have Unlocked SECTOR THREE" }, OperationResetGlobalVars._MessageBoard);
		Assert.Null(GameObject.Find("ChargeCube 2"));
	}

	[Fact]
	public void VacuumedCrystalsAtMostTwoDroppedOnThePadAndAllMakeAWizard()
	{
		PlayLevel();
		Charge(1, 2, 3);
		// The vacuum stops at two crystals, so the third is left where it is and not counted as
		// collected.
		Do("tool on", "place Crystal 1", "frames 2", "place Crystal 2", "frames 2", "place Crystal 3", "frames 2");
		Assert.True(OperationResetGameLogic.GetCrystalCollectedCount() == 2 && Heard("sound VoiceOver9"));
		Assert.False(OperationResetGameLogic.CheckCrystalCollected(3));
		// Crystals 1 and 2 each earn a delivery badge. The board counts them, and the wizard badge
		// waits for all six.
		Do("place CrystalPad", "seconds 4.1", "place 280 0.5 20", "frames 2", "tool off");
		Assert.True(Passed("RVW-ORST-1-CRYSTAL-1") && Passed("RVW-ORST-1-CRYSTAL-2") && !Passed("RVW-ORST-1-CRYSTAL-3"));
		Assert.True(Board("Crystals Delivered: 2") && !Passed("RVW-ORST-2-CRYSTAL-1"));
		Crystals(3, 4);
		Crystals(5, 6);
		Assert.True(Passed("RVW-ORST-2-CRYSTAL-1") && Board("You are a Crystal Wizard!"));
	}

	[Fact]
	public void BarrelsLetGoOnTheFuelPadAreDeliveredAndGoneAtTheNextLoad()
	{
		PlayLevel();
		Charge(1, 2, 3, 4);
		Do("click GripperButtonStyle");
		// A barrel carried over the pad while another one counts down there does not cancel it.
		Do("tool on", "place Fuel 1", "frames 2", "place FuelPad", "frames 2", "tool off", "frames 2", "tool on", "place Fuel 2", "frames 2",
			"place FuelPad", "frames 2", "place 390 0.5 -20", "seconds 5.1");
		Assert.True(Passed("RVW-ORST-1-FUEL-1"));
		// Barrel 2 is still in the gripper, so it is carried back and let go on the pad.
		Do("place FuelPad", "frames 2", "tool off", "seconds 5.1");
		Assert.True(Passed("RVW-ORST-1-FUEL-1") && Passed("RVW-ORST-1-FUEL-2") && Board("Fuel Barrels Delivered: 2"));
		Assert.True(Heard("sound VoiceOver7") && Heard("sound VoiceOver10"));
		Assert.Null(GameObject.Find("Fuel 1"));
		// Loading at start point 12 removes every delivered barrel, while Fuel 3, never taken,
		// stays.
		Do("click DASHBOARD", "click MapUI_SP #12", "frames 2");
		Assert.Equal(At("StartingPoint-Zone4-1"), Robot.transform.position);
		Assert.True(GameObject.Find("Fuel 2") == null && GameObject.Find("Fuel 3") != null);
	}

	[Fact]
	public void BoostPadCarriesTheRobotToItsTarget()
	{
		PlayLevel();
		Charge(1, 2);
		Vector3 target = At("BoostPad A") + new Vector3(0, 0, 15);
		Do("place BoostPad A", "seconds 1");
		// The ride lasts between 1 and 2.1 s. The robot stays kinematic until it lands, and the
		// badge is given on landing.
		Assert.True(Robot.rigidbody.isKinematic && !Passed("RVW-ORST-1-BOOSTPAD-1"));
		Do("seconds 1.1");
		Assert.True(Vector3.Distance(target, Robot.transform.position) < 0.2f);
		Assert.True(!Robot.rigidbody.isKinematic && Passed("RVW-ORST-1-BOOSTPAD-1"));
	}

	[Fact]
	public void LiftTakesTheRobotUpAndDownWithItsSignalsAndView()
	{
		PlayLevel();
		Charge(1, 2, 3, 4, 5);
		var ui = Find<GameUI>();
		Do("place Lift Call Down", "seconds 3.1", "place LiftLoadedIndicator", "frames 2");
		Assert.True(ui.blnShowLiftRedSignal && Robot.rigidbody.isKinematic);
		// A popup shown with the signal is a window of its own.
		var center = Find<MessageCenterOPRST>();
		center.BroadCastMessage_OPRST(MessageCenterOPRST.MessageID.MSG_INDIVIDUAL_MSG, "Hold on");
		Do("frames 1");
		Assert.True(Shows("Hold on") && Shows("(LiftSignalButtonStyle)"));
		Do("seconds 5.5");
		// Assert.Equal with precision 1 compares to one decimal: the ride up ends near y 10.5, 5.5
		// s after the red signal.
		Assert.Equal(10.5f, Robot.transform.position.y, 1);
		Assert.True(Passed("RVW-ORST-1-LIFT-1"));
		Do("seconds 3");
		Assert.True(ui.blnShowLiftGreenSignal && !Robot.rigidbody.isKinematic);
		// Green hides after 3 s; a later green shows it again.
		Do("seconds 3");
		center.BroadCastMessage_OPRST(MessageCenterOPRST.MessageID.MSG_LIFT_GREEN, string.Empty);
		Assert.True(ui.blnShowLiftSignal);
		Do("place Lift Call Up", "seconds 3.1", "place LiftLoadedIndicator", "frames 2");
		Assert.Equal(SwitchCamera.eCamera.CustomView, Find<SwitchCamera>().currentCamera);
		Do("seconds 5");
		Assert.Equal(0.5f, Robot.transform.position.y, 1);
		Do("place Lift Call Down", "frames 2");
		Assert.Equal(SwitchCamera.eCamera.OverTheShoulder, Find<SwitchCamera>().currentCamera);
	}

	[Fact]
	public void ToolbarShowsBoardStatusToolsAndDashboard()
	{
		PlayLevel();
		Do("place ChargeCube 1", "frames 2", "click MESSAGES");
		Assert.True(Shows("Picked Up the Charge Cube"));
		Do("place ChargePad 1", "seconds 4.1", "click DASHBOARD");
		Assert.True(!Shows("(MapUI_Zone2)") && !Shows("Picked Up the Charge Cube"));
		var zone1 = new System.Collections.Generic.HashSet<string>();
		// Lines are gathered as a trimmed set over 50 frames, so lines that come and go between
		// frames are all caught; exactly two distinct lines must appear.
		for (int i = 0; i < 50; i++, Do("frames 1"))
			zone1.UnionWith(EngineHost.Screen.Where(l => l.Contains("(MapUI_Zone1)") || l.Contains("(NewStartLocMsgStyle)")).Select(l => l.Trim()));
		Assert.Equal(2, zone1.Count);
		// With only zone 1 charged, seven start-point buttons and one ticked toggle are drawn.
		Assert.Equal(7, EngineHost.Screen.Count(l => l.Contains("MapUI_SP")));
		Assert.Equal(1, EngineHost.Screen.Count(l => l.Contains("(toggle) on")));
		Do("click DASHBOARD");
		Charge(2, 3, 4);
		// Choosing a start point while a barrel is in the gripper is refused: an error shows and
		// the robot stays short of x 318.
		Do("click GripperButtonStyle", "tool on", "place Fuel 1", "frames 2", "click DASHBOARD", "click MapUI_SP #12", "frames 2");
		Assert.True(Shows("<FuelBarrelHoldingError>") && Shows("(GripperButtonStyle) on") && Shows("(VaccumButtonStyle) off"));
		Assert.True(Find<OperationResetGameLogic>().IsCarryingFuel && Robot.transform.position.x < 318);
		Assert.Equal(4, EngineHost.Screen.Count(l => l.Contains("(toggle) on")));
		Find<MessageCenterOPRST>().BroadCastMessage_OPRST(MessageCenterOPRST.MessageID.MSG_INDIVIDUAL_MSG, "Hello robot");
		Do("frames 1");
		Assert.True(Shows("Hello robot"));
		Do("seconds 2.1");
		Assert.False(Shows("Hello robot"));
	}

	[Fact]
	public void GpsWritesTheBinderAndShowsReadoutGridAndTooltip()
	{
		PlayLevel();
		Do("place 12.3456 0.5 -20", "frames 1");
		// The binder keeps GPS in thousandths, rounded, so 12.3456 becomes 12346 and -20 becomes
		// -20000.
		Assert.Equal(12346, new BinderData.GPS().Longitude.Value);
		Assert.Equal(-20000, new BinderData.GPS().Latitude.Value);
		Assert.False(Shows("GPS Data"));
		// The readout needs the sensor view open and Alpha2 selected. Alpha1 then hides the grid
		// lines.
		Do("click ttSensorViz", "key Alpha2", "mouse 800 100", "frames 2");
		Assert.True(Shows("Longitude: 12.346") && Shows("(Lat: "));
		Assert.True(GameObject.Find("GPS Grid Lines").activeSelf);
		Do("key Alpha1", "frames 2");
		Assert.Null(GameObject.Find("GPS Grid Lines"));
	}

	// A robot program's sensor display: answers DrawViz with a compass and a line.
	class Sensor : MonoBehaviour
	{
		void DrawViz(SensorViz viz)
		{
			viz.SetCompassDisplay(30);
			viz.DrawLines(new[] { new[] { Vector3.zero, Vector3.one } }, Color.white);
		}
	}

	[Fact]
	public void SensorViewSendsDrawVizAndDrawsForItsCaller()
	{
		PlayLevel();
		// Adding the component makes the robot answer DrawViz, but nothing is drawn until the
		// sensor view is opened.
		Robot.AddComponent<Sensor>();
		Do("frames 2");
		Assert.Equal(0, EngineHost.MeshesDrawn);
		Do("click ttSensorViz", "frames 1");
		Assert.True(EngineHost.MeshesDrawn > 0 && GameObject.Find("CompassDisplay"));
		Do("click ttSensorViz", "frames 1");
		Assert.Null(GameObject.Find("CompassDisplay"));
	}

	[Fact]
	public void CompassTurnsWithTheRobot()
	{
		PlayLevel();
		Charge(1);
		Do("axis Horizontal 1", "seconds 0.5", "axis Horizontal 0", "frames 1");
		Assert.True(Shows("<CompassRose> rotated -45"));
	}

	[Fact]
	public void StartPointTutorialOpensOncePagesAndCloses()
	{
		PlayLevel();
		// The start-point tutorial opens after 2 s. Next stops at page 3, where its button is
		// drawn disabled.
		Do("seconds 2.1", "click TutorialBtnNext", "click TutorialBtnNext", "click TutorialBtnNext");
		Assert.True(Shows("3 of 3") && Shows("(TutorialBtnNext_Disabled)"));
		Do("click TutorialBtnPrev");
		Assert.True(Shows("2 of 3"));
		Do("click CloseButton");
		Assert.False(Shows("of 3"));
		Charge(1);
		Do("click CloseButton", "click DASHBOARD", "click MapUI_SP", "seconds 2.5");
		Assert.False(Shows("of 3"));
		Do("click DASHBOARD", "click MapUI_SP #1", "seconds 2.5");
		// The second start point of zone 1 has no tutorial, so the lookup logs a warning with the
		// name it tried.
		Assert.True(Logged("Warning: Could not find a tutorial called Tutorial-StartingPoint-Zone1-1"));
	}

	[Fact]
	public void SoundsVoicesAndVideosFollowTheOptions()
	{
		PlayLevel();
		Do("seconds 1.1");
		Assert.True(Heard("sound Music") && Heard("sound VoiceOver0") && Heard("movie InitialMessage"));
		Do("place ChargeCube 1", "frames 2");
		Assert.True(Heard("sound VoiceOver6") && Heard("movie ChargeInstruction") && Heard("sound PLAY_SOUND_CHARGECUBE"));
		var source = GameObject.Find("Camera").GetComponent<AudioSource>();
		Do("seconds 3", "click DASHBOARD", "seconds 2.1");
		// Opening the dashboard fades its loop in on the camera's source. Closing it fades the
		// volume to 0 and stops the source within 2.1 s.
		Assert.True(Heard("sound PLAY_SOUND_DASHBOARLOOP") && source.volume > 0.09f && source.isPlaying);
		Do("click DASHBOARD", "seconds 2.1");
		Assert.True(!source.isPlaying && source.volume == 0);
		EngineHost.Played.Clear();
		// The chained assignment turns both music and sound off, and from then on even a completed
		// charge plays nothing.
		OperationResetGlobalVars._Music = Options.enableSound = false;
		Do("click DASHBOARD", "place ChargePad 1", "seconds 4.1");
		Assert.Empty(EngineHost.Played);
		// Voice-overs have a source of their own: neither the dashboard's fade nor the fuel pad's silences them.
		OperationResetGlobalVars._Music = Options.enableSound = true;
		Charge(2, 3, 4);
		var voice = GameObject.Find("OperationResetGameLogic").GetComponent<AudioSource>();
		Do("click GripperButtonStyle", "click DASHBOARD", "click DASHBOARD", "seconds 2.1", "tool on", "place Fuel 1", "frames 2");
		Assert.True(Heard("sound VoiceOver7") && voice.isPlaying && voice.volume == 1 && source.volume == 0);
		Do("place FuelPad", "frames 2", "tool off", "seconds 6.1");
		Assert.True(Heard("sound VoiceOver10") && voice.isPlaying && voice.volume == 1);
	}

	[Fact]
	public void MarkersShowTheirBadgeAndTakenItemsAreRemovedAtLoad()
	{
		PlayLevel();
		var first = GameObject.Find("StartingPoint-Zone1-0").renderer.material;
		var next = GameObject.Find("StartingPoint-Zone1-1").renderer.material;
		Assert.Equal("StartEnabled", first.mainTexture.name);
		Assert.Equal("StartDisabled", next.mainTexture.name);
		Charge(1, 2, 3);
		Do("frames 1");
		Assert.Equal("StartEnabled", next.mainTexture.name);
		Crystals(1, 2);
		Do("tool on", "place Crystal 3", "frames 2", "place ChargeCube 4", "frames 2");
		Do("click DASHBOARD", "click MapUI_SP #11", "frames 2");
		// Loading a start point removes items already delivered and those still held: crystals 1
		// to 3 and cube 4 go, while untaken crystal 4 and cube 5 stay.
		var left = new[] { "Crystal 1", "Crystal 2", "Crystal 3", "Crystal 4", "ChargeCube 4", "ChargeCube 5" }.Where(n => GameObject.Find(n));
		Assert.Equal(new[] { "Crystal 4", "ChargeCube 5" }, left);
	}

	[Fact]
	public void WholeMissionEndsWithTheRocketAndTheMainMenu()
	{
		PlayLevel();
		Charge(1, 2, 3, 4, 5);
		Crystals(1, 2);
		Crystals(3, 4);
		Crystals(5, 6);
		Do("click GripperButtonStyle");
		for (int i = 1; i <= 5; i++)
			Fuel(i);
		// All five zones, six crystals and five barrels complete the three second-level badges,
		// and with them the mission.
		Assert.True(Passed("RVW-ORST-2-CHARGE-1") && Passed("RVW-ORST-2-CRYSTAL-1") && Passed("RVW-ORST-2-FUEL-1"));
		Assert.True(Passed("RVW-ORST-3-OPERATIONRESET-1") && Board("Operation Reset Mission Completed!!"));
		Assert.True(GameObject.Find("LaunchCamera").camera.enabled);
		Assert.False(Shows("MESSAGES"));
		Assert.False(Shows("<CompassRose>"));
		Do("seconds 11");
		Assert.True(At("p_shuttleRocketLaunchable").y > 200 && Shows("(CongratsStyle)"));
		Do("seconds 5.1");
		Assert.Equal("MainMenu", EngineHost.LoadedScene);
	}
}
