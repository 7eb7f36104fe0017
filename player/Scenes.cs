/*
 * Builds the engine-side objects for the main menu, intro video and level scenes. Register hands
 * each builder to EngineHost under a scene name, and loading that name runs the builder. Each
 * builder creates GameObjects through Make, adds components by type, and fills the fields, assets
 * and screen rectangles the scripts read. All of this happens before any script wakes, because
 * EngineHost holds back Awake while a builder runs. Level picks its level data itself and lays the
 * playfield out as five 100-unit zones along x, placing every item, pad and marker by zone. Art
 * and sound are named placeholders made on the spot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The engine's part of the scenes: the objects the scripts find by name and the fields they read (placeholder art).
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Register must run before EngineHost.LoadScene is asked for one of these names, since an
	/// unregistered name throws from the dictionary lookup there. Registering a name twice keeps
	/// the last builder.
	/// </summary>
	public static void Register()
	{
		EngineHost.RegisterScene("MainMenu", MainMenu);
		EngineHost.RegisterScene("IntroVideo", IntroVideo);
		// Level takes no level argument and reads the current level itself when it runs.
		EngineHost.RegisterScene("OperationResetRedux-Latest", Level);
	}

	// An object with a name, a parent, a position (local to the parent) and components.
	static GameObject Make(string name, GameObject parent, float x, float y, float z, params Type[] components)
	{
		var go = new GameObject(name);
		// Unity's Object converts to bool, so a null or destroyed parent leaves the object at the
		// root.
		if (parent) go.transform.parent = parent.transform;
		// This is set after parenting, so the coordinates are relative to the parent, or world
		// coordinates when there is none.
		go.transform.localPosition = new Vector3(x, y, z);
		foreach (var t in components) go.AddComponent(t);
		return go;
	}

	/// <summary>
	/// The sizes are full extents centred on the object. Trigger boxes in this scene carry no
	/// Rigidbody of their own; EngineHost still reports them, because the robot's box has one.
	/// </summary>
	static BoxCollider Box(GameObject go, float x, float y, float z, bool trigger)
	{
		var b = go.AddComponent<BoxCollider>();
		b.size = new Vector3(x, y, z);
		b.isTrigger = trigger;
		return b;
	}

	static Rect R(float x, float y, float w, float h) { return new Rect(x, y, w, h); }
	static Texture2D Tex(string name, int size = 64) { return new Texture2D(size, size) { name = name }; }
	static AudioClip Clip(string name, float length = 2) { return new AudioClip { name = name, length = length }; }
	/// <summary>
	/// Clips("VoiceOver", 11) gives VoiceOver0 to VoiceOver10, each with Clip's default length of
	/// 2.
	/// </summary>
	static AudioClip[] Clips(string name, int n) { return Enumerable.Range(0, n).Select(i => Clip(name + i)).ToArray(); }
	static MovieTexture Movie(string name, float duration) { return new MovieTexture { name = name, duration = duration }; }
	static GUIStyle Style(string name) { return new GUIStyle { name = name }; }
	static Material Mat(string name) { return new Material { name = name }; }

	/// <summary>
	/// Each call makes a new skin, so the menu and the level never share style objects.
	/// </summary>
	static GUISkin Skin()
	{
		var skin = new GUISkin();
		skin.customStyles = new[] { Style("fuelToggle"), Style("crystalToggle"), Style("dashboardBlink") };
		return skin;
	}

	public static void MainMenu()
	{
		// The preview is hidden from the start, and MainGUI is the only script given a reference
		// to it.
		var preview = Make("RobotPreview", null, 0, 0, 0);
		preview.SetActive(false);
		// All menu scripts share one object, which is why LoginGUI is fetched from menu itself.
		var menu = Make("Menu", null, 0, 0, 0, typeof(RBC), typeof(AudioSource), typeof(LoginGUI), typeof(PDFGeneration), typeof(MainGUI));
		var gui = menu.GetComponent<MainGUI>();
		gui.skin = Skin();
		gui.loginGUI = menu.GetComponent<LoginGUI>();
		gui.RobotPreview = preview;
		gui.MovieToShow = new MovieTexture { name = "Story", duration = 10, audioClip = Clip("Story", 10) };
		// One chained assignment gives six windows the same 500 by 400 rectangle. Its centre x is
		// 262 + 250 = 512, the middle of the 1024-unit width the level's control bar spans.
		gui.AchievementsWindowRect = gui.RobotSelectionWindowRect = gui.StoryWindowRect = gui.StoryWindowVideoRect =
			gui.OptionsWindowRect = gui.CreditsWindowRect = R(262, 134, 500, 400);
		// This window is also centred at x 512 (362 + 150).
		gui.ConfirmDeleteWindowRect = R(362, 284, 300, 150);
		gui.PDFButtonRect = R(380, 350, 120, 40);
		gui.VersionRect = R(10, 740, 200, 20);
		gui.copywriteRect = R(300, 740, 424, 20);
		menu.GetComponent<LoginGUI>().windowRect = R(362, 234, 300, 250);
	}

	public static void IntroVideo()
	{
		// The clip and the movie are both 2 seconds long, so sound and picture end together.
		var intro = Make("IntroMovie", null, 0, 0, 0, typeof(GUITexture), typeof(AudioSource), typeof(PlayIntroMovie));
		intro.GetComponent<AudioSource>().clip = Clip("Intro", 2);
		var play = intro.GetComponent<PlayIntroMovie>();
		play.MovieToPlay = Movie("Intro", 2);
		play.btnSkipRect = R(900, 700, 100, 40);
	}

	public static void Level()
	{
		// An unset LevelInfo.current falls back to the product's first level; an empty levels list
		// throws here.
		var level = LevelInfo.current ?? ProductInfo.current.levels[0];

		// Ground: zone n is named "Zonen" on layer 8 (InputControllerLock reads the digit).
		// Zone n's charge cube and pad stand in the zone before it (zone 1's in zone 1): a locked zone pushes the robot back.
		for (int n = 1; n <= 5; n++)
		{
			// For n = 3, x = 200, so the zone covers x 200 to 300. Then at = 170, which puts the
			// cube at 170 and the pad at 190, both inside zone 2. Zone 1 has no zone before it, so
			// at = 30.
			float x = (n - 1) * 100, at = n == 1 ? 30 : x - 30;
			// The zone is centred at x + 50 and y -0.5 with a box one unit high, so the ground's
			// top surface is at y 0.
			var zone = Make("Zone" + n, null, x + 50, -0.5f, 0);
			zone.layer = 8;
			Box(zone, 100, 1, 100, false);

			// At y 0.5 a one-unit box rests on that surface, and the items below use the same
			// height.
			var cube = Make("ChargeCube " + n, null, at, 0.5f, 10, typeof(Item_Charge));
			cube.GetComponent<Item_Charge>().zone = n;
			Box(cube, 1, 1, 1, true);
			var pad = Make("ChargePad " + n, null, at + 20, 0.5f, 10, typeof(AudioSource), typeof(Pad_Charge));
			pad.GetComponent<Pad_Charge>().Zone = n;
			pad.GetComponent<AudioSource>().clip = Clip("ChargePad");
			Box(pad, 4, 2, 4, true);
			Make("checkmark", pad, 0, 1, 0, typeof(MeshRenderer));
			Make("p_ChargeEffect", pad, 0, 0, 0, typeof(ParticleEmitter));
		}

		// Robot templates, cloned by ChallengeManager at the start point.
		var templates = new List<GameObject>();
		// There is one template per RobotInfo entry. Each is parked at y -100 under the ground and
		// made inactive, so it neither collides nor runs scripts. EngineHost's clone copies that
		// inactive flag, so every copy also starts inactive.
		foreach (var robot in RobotInfo.List)
		{
			var bot = Make(robot.name, null, 0, -100, 0, typeof(Rigidbody), typeof(RobotControl));
			Box(bot, 1, 1, 1, false);
			// Vacuum and Gripper sit at the same point, 0.6 ahead of the centre, just past the
			// body box's front face at 0.5.
			Make("Vacuum", bot, 0, 0, 0.6f, typeof(AnimationJoint));
			var grip = Make("Gripper", bot, 0, 0, 0.6f, typeof(AnimationJoint), typeof(HoldObject));
			// The gripper's 1.5 box reaches 0.6 + 0.75 = 1.35 ahead, so it overlaps objects in
			// front of the robot before the body touches them.
			Box(grip, 1.5f, 1.5f, 1.5f, true);
			bot.SetActive(false);
			templates.Add(bot);
		}
		var brain = Make("BrainCube", null, 0, 0, 0, typeof(ChallengeManager), typeof(InputControllerLock), typeof(InputController));
		var cm = brain.GetComponent<ChallengeManager>();
		cm.robotTemplates = templates.ToArray();
		var input = brain.GetComponent<InputController>();
		input.speed = 5;
		input.turnSpeed = 90;

		var gps = Make("GPS", null, 0, 0, 0, typeof(GPS_Device)).GetComponent<GPS_Device>();

		// Cameras: the moving one, the plan view, a bird's-eye view, the driver's and the launch camera.
		var plan = Make("PlanCamera", null, 0, 100, 0, typeof(Camera), typeof(StaticZoomRobotFollow));
		var birds = Make("BirdsEyeCamera", null, 0, 120, 0, typeof(Camera), typeof(BirdsEyeCamera));
		// A 90 degree turn about x points both cameras straight down; both are orthographic, so
		// their height does not change the scale.
		plan.transform.rotation = birds.transform.rotation = Quaternion.Euler(90, 0, 0);
		plan.camera.orthographic = birds.camera.orthographic = true;
		var red = Make("DriverRed", null, 0, 3, -50);
		// The blue spot is at the far end, x 500 and z 50, turned 180 degrees to face back toward
		// red at x 0 and z -50. The driver camera starts on the red spot.
		var blue = Make("DriverBlue", null, 500, 3, 50);
		blue.transform.rotation = Quaternion.Euler(0, 180, 0);
		var driver = Make("DriverCamera", null, 0, 3, -50, typeof(Camera), typeof(DriverCamera));
		driver.GetComponent<DriverCamera>().redPosition = red.transform;
		driver.GetComponent<DriverCamera>().bluePosition = blue.transform;
		var launchCam = Make("LaunchCamera", null, 440, 5, -40, typeof(Camera));

		var cam = Make("Camera", null, 0, 50, -50, typeof(Camera), typeof(AudioSource), typeof(Rigidbody), typeof(MouseOrbitImproved),
			typeof(SpringFollowCamera), typeof(SwitchCamera), typeof(SensorViz), typeof(GPS_GridOverlay));
		// The tag makes Camera.main return this camera.
		cam.tag = "MainCamera";
		var sw = cam.GetComponent<SwitchCamera>();
		sw.MovingCamera = cam.camera;
		sw.StaticCamera = plan.camera;
		sw.DriverCamera = driver.camera;
		sw.horizontal = true;
		// The camera buttons span x 10 to 210, and the sensor button follows after a 10-unit gap
		// at 220.
		sw.rect = R(10, 10, 200, 40);
		sw.sensorButtonRect = R(220, 10, 40, 40);
		sw.tooltipCam1 = Tex("tooltipCam1");
		sw.tooltipCam2 = Tex("tooltipCam2");
		sw.tooltipCam3 = Tex("tooltipCam3");
		sw.tooltipCam4 = Tex("tooltipCam4");
		sw.tooltipSensorViz = Tex("tooltipSensorViz");
		// The display is kept below the ground and inactive, and SensorViz holds the only
		// reference to it.
		var compassDisplay = Make("CompassDisplay", null, 0, -100, 0, typeof(MeshRenderer));
		compassDisplay.SetActive(false);
		var viz = cam.GetComponent<SensorViz>();
		viz.lineMaterial = Mat("Line");
		viz.compassDisplay = compassDisplay;
		// Under EngineHost a disabled script still gets Awake with the scene, but OnEnable, Update
		// and OnGUI wait until it is enabled.
		viz.enabled = false;
		var grid = cam.GetComponent<GPS_GridOverlay>();
		grid.gps = gps;
		grid.gridMaterial = Mat("Grid");
		// The overlay starts at y 60, just under the camera buttons, which end at y 50.
		grid.rectGPS = R(10, 60, 200, 220);

		// Managers.
		var audio = Make("AudioManager", null, 0, 0, 0, typeof(AudioSource), typeof(AudioManager));
		audio.GetComponent<AudioSource>().clip = Clip("Music", 60);
		// There is one clip per MessageID name, in Enum.GetNames order (by value), so clip i is
		// named after message i.
		audio.GetComponent<AudioManager>().SoundBox = Enum.GetNames(typeof(AudioManager.MessageID)).Select(s => Clip(s)).ToArray();
		var logic = Make("OperationResetGameLogic", null, 0, 0, 0, typeof(OperationResetGameLogic), typeof(AudioSource), typeof(OPRSTVoiceOverControl));
		logic.GetComponent<OperationResetGameLogic>().staticCamera = cam.GetComponent<MouseOrbitImproved>();
		logic.GetComponent<OPRSTVoiceOverControl>().voiceovers = Clips("VoiceOver", 11);
		var video = Make("VideoManager", null, 0, 0, 0, typeof(VideoManager)).GetComponent<VideoManager>();
		video.initialMessageMovie = Movie("InitialMessage", 8);
		video.commTower2Movie = Movie("CommTower2", 8);
		video.chargeInstructionMovie = Movie("ChargeInstruction", 8);
		var tutorials = Make("TutorialManager", null, 0, 0, 0, typeof(TutorialManager)).GetComponent<TutorialManager>();
		// The window's centre x is 212 + 300 = 512. Content (y 40 to 370) and navigation (y 380 to
		// 440) both fit inside the 450-high area.
		tutorials.TutorialWindowRect = R(212, 134, 600, 450);
		tutorials.TutorialWindowAreaRect = R(0, 0, 600, 450);
		tutorials.TutorialContentRect = R(20, 40, 560, 330);
		tutorials.TutorialNavigationRect = R(20, 380, 560, 60);

		// HUD: MessageCenterOPRST broadcasts to its parent's tree, which holds the GUI.
		var hud = Make("HUD", null, 0, 0, 0);
		var ui = Make("GUI", hud, 0, 0, 0, typeof(GameUI), typeof(UICompass));
		Make("MessageCenter", hud, 0, 0, 0, typeof(MessageCenterOPRST));
		var g = ui.GetComponent<GameUI>();
		g.challengemanager = cm;
		g.skin = Skin();
		g._OPRSTGameLogic = logic.GetComponent<OperationResetGameLogic>();
		g.cameraManager = sw;
		g.Achievements = new List<Texture2D> { Tex("ChargeBadge"), Tex("CrystalBadge"), Tex("FuelBadge") };
		// The styles MapUI_Zone1 to MapUI_Zone5 pair with the rects for i = 0 to 4. Those rects
		// start at x 40, 144, 248, 352 and 456, each 100 wide with a 4-unit gap, and end at 556.
		g.MapUI_Zones = Enumerable.Range(1, 5).Select(i => Style("MapUI_Zone" + i)).ToArray();
		g.MapUI_Zone_Rects = Enumerable.Range(0, 5).Select(i => R(40 + 104 * i, 40, 100, 320)).ToArray();
		g.MapUI_SP.fixedWidth = g.MapUI_SP.fixedHeight = 16;
		g.Lift_Green_texture = Tex("LiftGreen");
		g.Lift_Red_texture = Tex("LiftRed");
		g.Lift_Red_texture_blink = Tex("LiftRedBlink");
		g.FuelBarrelHoldingError = Tex("FuelBarrelHoldingError");
		g.FuelBarrelHoldingErrorRect = R(150, 150, 300, 100);
		// The bar ends at y 768 (668 + 100). The rects after it lie across the bar: charge 140 to
		// 300, crystal 310 to 470, fuel 480 to 640, vacuum 650 to 710, gripper 720 to 780 and
		// dashboard button 790 to 910.
		g.ControlWindowRect = R(0, 668, 1024, 100);
		g.ControlWindowAreaRect = g.ButtonsRectContainer = R(0, 0, 1024, 100);
		g.ButtonsMESSAGESRect = R(10, 30, 120, 40);
		g.ChargeStatusRect = R(140, 10, 160, 80);
		g.CrystalStatusRect = R(310, 10, 160, 80);
		g.FuelDeliveredStatusRect = R(480, 10, 160, 80);
		g.ChargeStatusToggleGroupRect = g.CrystalStatusToggleGroupRect = g.FuelStatusToggleGroupRect = R(10, 50, 140, 20);
		g.VacuumRect = R(650, 20, 60, 60);
		g.GripperRect = R(720, 20, 60, 60);
		g.ButtonsDASHBOARDRect = R(790, 30, 120, 40);
		g.MessageBoardWindowRect = R(10, 360, 500, 300);
		g.MessageBoardWindowAreaRect = R(10, 10, 480, 280);
		g.DashBoardWindowRect = g.CongratsMessageRect = R(212, 160, 600, 400);
		g.DashBoardWindowAreaRect = R(0, 0, 600, 400);
		g.AchievementsWindowRect = R(312, 100, 400, 200);
		g.AchievementsWindowAreaRect = R(10, 10, 380, 180);
		g.LiftSignalWindowRect = R(900, 200, 100, 100);
		var compass = ui.GetComponent<UICompass>();
		compass.compassRose = Tex("CompassRose", 128);
		compass.CompassDial = Tex("CompassDial", 128);
		compass.imageRect = R(670, 7, 128, 128);

		// The rocket: the static one hides once the mission is done, the launchable one flies.
		Make("p_shuttleRocket", null, 480, 0, -40, typeof(MeshRenderer));
		var rocket = Make("p_shuttleRocketLaunchable", null, 480, 0, -40, typeof(RocketLaunch));
		rocket.GetComponent<RocketLaunch>().launchCameraObject = launchCam;
		Make("p_Rocketsmoke", rocket, 0, 0, 0, typeof(ParticleEmitter));

		// A marker per start point: "StartingPoint-ZoneN-k" stands in zone N.
		foreach (var sp in level.startpoints)
		{
			var parts = sp.name.Split('-');
			// "StartingPoint-Zone3-2" splits into StartingPoint, Zone3 and 2. Character 4 of Zone3
			// is '3', so n = 3 and k = 2, and the marker goes to x = 200 + 10 + 16 = 226. Only
			// that one digit is read, and a name with fewer than three parts or a non-numeric k
			// throws.
			int n = parts[1][4] - '0', k = int.Parse(parts[2]);
			var mark = Make(sp.name, null, (n - 1) * 100 + 10 + 8 * k, 0.5f, -20, typeof(MeshRenderer), typeof(StartingPoint));
			var start = mark.GetComponent<StartingPoint>();
			start.StartEnabled = Tex("StartEnabled");
			start.StartDisabled = Tex("StartDisabled");
			// A start point without a requirement gets an empty slug rather than null.
			start.zoneAchievement = sp.requirement == null ? "" : sp.requirement.slug;
		}

		// Crystals and their pad in zone 3.
		for (int i = 1; i <= 6; i++)
		{
			// The crystals sit at x 210 to 260 in zone 3 (200 to 300), with their pad beyond them
			// at 280.
			var crystal = Make("Crystal " + i, null, 200 + 10 * i, 0.5f, 30, typeof(PickupTheCrystal));
			crystal.GetComponent<PickupTheCrystal>().CrystalIndex = i;
			Box(crystal, 1, 1, 1, true);
			Make("p_Crystaleffect", crystal, 0, 0, 0, typeof(ParticleSystem));
		}
		var crystalPad = Make("CrystalPad", null, 280, 0.5f, 30, typeof(Pad_Crystal));
		Box(crystalPad, 4, 2, 4, true);
		Make("p_CrystalPadEffect", crystalPad, 0, 0, 0, typeof(ParticleSystem));

		// Fuel barrels and their pad in zone 4.
		for (int i = 1; i <= 8; i++)
		{
			// The barrels run from x 310 to 380 in zone 4, with the pad at 390. Each has a
			// Rigidbody, so the gripper's trigger box reports it.
			var fuel = Make("Fuel " + i, null, 300 + 10 * i, 0.5f, -30, typeof(Rigidbody), typeof(Fuel_Item));
			fuel.tag = "Grabbable";
			fuel.GetComponent<Fuel_Item>().FuelIndex = i;
			Box(fuel, 0.6f, 0.6f, 0.6f, false);
		}
		var fuelPad = Make("FuelPad", null, 390, 0.5f, -30, typeof(Pad_Fuel));
		Box(fuelPad, 4, 2, 4, true);
		// The pad, the pipe one unit up, the effect and the sparks nest in that order, each made
		// as the previous one's child.
		var effect = Make("p_FuelEffect", Make("p_FuelPipe", fuelPad, 0, 1, 0), 0, 0, 0, typeof(ParticleEmitter));
		Make("Sparks", effect, 0, 0, 0, typeof(ParticleEmitter));

		// Boost pads in zone 2, each with its target 15 ahead.
		var boost = Make("BoostPads", null, 130, 0.5f, -40, typeof(BoostSlowPadControl));
		for (int i = 0; i < 2; i++)
		{
			var b = Make("BoostPad " + "AB"[i], boost, 30 * i, 0, 0, typeof(BoostSlowPad));
			b.GetComponent<BoostSlowPad>().isBoost = true;
			Box(b, 4, 1, 4, true);
			Make("boostTarget", b, 0, 0, 15);
		}

		// The lift in zone 5: a bed between two levels, called from either landing.
		var lift = Make("Lift", null, 470, 0, 20);
		lift.AddComponent<LiftController>().LiftTime = 2;
		var bed = Make("LiftBed", lift, 0, 0, 0, typeof(Rigidbody));
		// The bed is kinematic, so forces and gravity do not move it.
		bed.rigidbody.isKinematic = true;
		var loaded = Make("LiftLoadedIndicator", bed, 0, 0.5f, 0, typeof(LiftLoadedIndicator));
		Box(loaded, 3, 2, 3, true);
		var indicator = loaded.GetComponent<LiftLoadedIndicator>();
		indicator.LiftTime = 2;
		// Both look points share one spot on the bed, and LookingIn is turned 180 degrees so the
		// two face opposite ways.
		indicator.LookingOut = Make("LookingOut", bed, 0, 0.5f, 0).transform;
		indicator.LookingIn = Make("LookingIn", bed, 0, 0.5f, 0).transform;
		indicator.LookingIn.rotation = Quaternion.Euler(0, 180, 0);
		// The landings are 10 apart, at y 0 and y 10. Each call pad stands half a unit above its
		// landing, on opposite sides at z -5 and +5.
		Make("LiftLevelDown", lift, 0, 0, 0);
		Make("LiftLevelUp", lift, 0, 10, 0);
		var callDown = Make("Lift Call Down", lift, 0, 0.5f, -5, typeof(LiftAutoDetectRobot));
		var callUp = Make("Lift Call Up", lift, 0, 10.5f, 5, typeof(LiftAutoDetectRobot));
		Box(callDown, 3, 2, 3, true);
		Box(callUp, 3, 2, 3, true);
		// Each call pad requests the state for its own landing: down below, up above.
		callDown.GetComponent<LiftAutoDetectRobot>().Tostate = LiftController.State.LiftDown;
		callUp.GetComponent<LiftAutoDetectRobot>().Tostate = LiftController.State.LiftUP;
	}
}
