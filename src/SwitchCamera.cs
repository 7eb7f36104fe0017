/*
 * Selects among four views. OverTheShoulder and CustomView share MovingCamera, driven by the
 * spring-follow or orbit script, and PlanView and DriverView use their own optional cameras. Each
 * Update pushes robot-based offsets into both follow scripts, then enables the camera and script
 * for the current view. OnGUI draws the view toggles, reads the number keys and draws tooltips. It
 * also links the sensor button to SensorViz and GPS_GridOverlay on this object.
 */
using UnityEngine;

[RequireComponent(typeof(MouseOrbitImproved))]
[RequireComponent(typeof(SpringFollowCamera))]
public class SwitchCamera : MonoBehaviour
{
	public eCamera currentCamera = SwitchCamera.eCamera.OverTheShoulder;
	public Camera StaticCamera;
	public Camera MovingCamera;
	public Camera DriverCamera;
	/// <summary>
	/// Set only by Update, to whichever camera it last enabled.
	/// </summary>
	private Camera camInUse;

	MouseOrbitImproved MouseOrbitScript;
	SpringFollowCamera SpringFollowCameraScript;

	RobotControl robot;


	public Rect rect;
	public bool horizontal;
	public Rect sensorButtonRect;
	public GUIStyle camera1;
	public GUIStyle camera2;
	public GUIStyle camera3;
	public GUIStyle camera4;
	public GUIStyle sensorViz;

	public Texture2D tooltipCam1;
	public Texture2D tooltipCam2;
	public Texture2D tooltipCam3;
	public Texture2D tooltipCam4;
	public Texture2D tooltipSensorViz;

	public enum eCamera
	{
		OverTheShoulder = 0,
		PlanView = 1,
		CustomView = 2,
		DriverView = 3,
	}

	private Vector3 cameraOffset;
	private Vector3 lookOffset;

	void Awake()
	{
		MouseOrbitScript = GetComponent<MouseOrbitImproved>();
		SpringFollowCameraScript = GetComponent<SpringFollowCamera>();
		ChallengeManager cm = (ChallengeManager)FindObjectOfType(typeof(ChallengeManager));
		if (cm == null)
		{
			Debug.LogError("Could not find ChallengeManager in SwitchCamera.cs!");
		}
		else
		{
			cm.RobotLoaded += OnRobotLoad;
			if (cm.currentRobot)
				OnRobotLoad(cm.currentRobot.transform);
		}

		// Called directly so the cameras and scripts match the starting view before the first
		// frame.
		Update();
	}

	void OnRobotLoad(Transform robot)
	{
		this.robot = robot.GetComponent<RobotControl>();
		MouseOrbitScript.Target = robot;
		SpringFollowCameraScript.Target = robot;
		// Offsets come from the level settings in RobotInfo.current. ResetPosition runs after
		// Target is set, so the spring camera starts at its desired point rather than springing in
		// from its old one.
		SetCameraOffsets(RobotInfo.current.levelsettings.camera.cameraoffset,RobotInfo.current.levelsettings.camera.lookoffset);
		SpringFollowCameraScript.ResetPosition();
	}

	public void SetCameraOffsets(Vector3 cameraOffset, Vector3 lookOffset)
	{
		this.cameraOffset = cameraOffset;
		this.lookOffset = lookOffset;
	}

	void Update()
	{
		Vector3 offset = Vector3.zero;
		if (robot != null)
		{
			// Keeps only the height of the bounds center in robot space, so the views aim at that
			// height above the robot's origin: a local center of (0.1, 0.3, -0.2) gives (0, 0.3,
			// 0).
			offset = robot.transform.InverseTransformDirection(robot.CalculateBounds().center - robot.transform.position);
			offset.x = 0;
			offset.z = 0;
		}

		SpringFollowCameraScript.DesiredOffset = offset + cameraOffset;
		SpringFollowCameraScript.LookAtOffset = offset + lookOffset;
		MouseOrbitScript.LookAtOffset = offset + lookOffset;


		// Each case enables at most one of the cameras and at most one follow script.
		switch (currentCamera)
		{
			case eCamera.OverTheShoulder:
				MovingCamera.enabled = true;
				if( StaticCamera ){
					StaticCamera.enabled = false;
				}
				if (DriverCamera)
					DriverCamera.enabled = false;
				MouseOrbitScript.enabled = false;
				SpringFollowCameraScript.enabled = true;
				camInUse = MovingCamera;
				break;
			case eCamera.PlanView:
				// With no StaticCamera the view falls back to OverTheShoulder, and the next Update
				// applies it; DriverView does the same without DriverCamera.
				if( !StaticCamera ){
					currentCamera = eCamera.OverTheShoulder;
				} else {
					MovingCamera.enabled = false;
					StaticCamera.enabled = true;
					if (DriverCamera)
						DriverCamera.enabled = false;
					MouseOrbitScript.enabled = false;
					SpringFollowCameraScript.enabled = false;
					camInUse = StaticCamera;
				}
				break;
			case eCamera.CustomView:
				MovingCamera.enabled = true;
				if( StaticCamera ){
					StaticCamera.enabled = false;
				}
				if (DriverCamera)
					DriverCamera.enabled = false;
				MouseOrbitScript.enabled = true;
				SpringFollowCameraScript.enabled = false;
				camInUse = MovingCamera;
				break;
			case eCamera.DriverView:
				if (!DriverCamera)
				{
					currentCamera = eCamera.OverTheShoulder;
				}
				else
				{
					MovingCamera.enabled = false;
					if(StaticCamera) {
						StaticCamera.enabled = false;
					}
					DriverCamera.enabled = true;

					MouseOrbitScript.enabled = false;
					SpringFollowCameraScript.enabled = false;
					camInUse = DriverCamera;
				}
				break;
		}
	}

	void OnGUI()
	{
		// Filled in the order the buttons are drawn, so its index matches the number keys.
		var availableCameras = new System.Collections.Generic.List<eCamera>();

		GUILayout.BeginArea(rect);
		if (horizontal)
			GUILayout.BeginHorizontal();

		// The tooltip keys set here are matched against GUI.tooltip further down.
		if (GUILayout.Toggle(currentCamera == eCamera.OverTheShoulder, new GUIContent(string.Empty, "ttCam1"), camera1))
			currentCamera = SwitchCamera.eCamera.OverTheShoulder;
		availableCameras.Add(SwitchCamera.eCamera.OverTheShoulder);

		if( StaticCamera ){
			if (GUILayout.Toggle(currentCamera == eCamera.PlanView, new GUIContent(string.Empty, "ttCam2"), camera2))
				currentCamera = SwitchCamera.eCamera.PlanView;
			availableCameras.Add(SwitchCamera.eCamera.PlanView);
		}

		if (GUILayout.Toggle(currentCamera == eCamera.CustomView, new GUIContent(string.Empty, "ttCam3"), camera3))
			currentCamera = SwitchCamera.eCamera.CustomView;
		availableCameras.Add(SwitchCamera.eCamera.CustomView);

		if (DriverCamera)
		{
			if (GUILayout.Toggle(currentCamera == eCamera.DriverView, new GUIContent(string.Empty, "ttCam4"), camera4))
				currentCamera = SwitchCamera.eCamera.DriverView;
			availableCameras.Add(SwitchCamera.eCamera.DriverView);
		}

		if (horizontal)
			GUILayout.EndHorizontal();
		GUILayout.EndArea();

		var sensorViz = GetComponent<SensorViz>();
		var gridGPS = GetComponent<GPS_GridOverlay>();
		// The sensor button drives SensorViz.enabled and GPS_GridOverlay.showData together, so
		// both components must be on this object.
		bool showSensorViz = GUI.Toggle(sensorButtonRect, sensorViz.enabled, new GUIContent(string.Empty,"ttSensorViz"), this.sensorViz);
		sensorViz.enabled = showSensorViz;
		gridGPS.showData = showSensorViz;
		// Grid lines are shown only while sensor display is on and the view is PlanView.
		if (sensorViz.enabled && currentCamera == eCamera.PlanView && !GetComponent<GPS_GridOverlay>().showLines)
		{
			GetComponent<GPS_GridOverlay>().showLines = true;
		}
		else if (!sensorViz.enabled || currentCamera != eCamera.PlanView)
		{
			if (GetComponent<GPS_GridOverlay>().showLines)
				GetComponent<GPS_GridOverlay>().showLines = false;
		}

		// Key 1 picks the first available view. Without StaticCamera, key 2 picks CustomView.
		// Events without a key give KeyCode.None, which yields a negative number and is ignored.
		int cameraNumber = (int)Event.current.keyCode - (int)KeyCode.Alpha1;
		if (cameraNumber >= 0 && cameraNumber < availableCameras.Count)
			currentCamera = availableCameras[cameraNumber];

		Texture2D tooltip = null;
		// GUI.tooltip holds the tooltip of the control under the mouse.
		switch (GUI.tooltip)
		{
			case "ttCam1":
				tooltip = tooltipCam1;
				break;
			case "ttCam2":
				tooltip = tooltipCam2;
				break;
			case "ttCam3":
				tooltip = tooltipCam3;
				break;
			case "ttCam4":
				tooltip = tooltipCam4;
				break;
			case "ttSensorViz":
				tooltip = tooltipSensorViz;
				break;	
		}

		if (tooltip != null)
		{
			float y;
			float x;

			// The tooltip is centered on the cursor vertically, but pinned to the bottom edge if
			// it would overflow: at screen height 600, height 100 and mouse y 580, y becomes 500.
			if ((Event.current.mousePosition.y + tooltip.height / 2) > Screen.height)
				y = Screen.height - tooltip.height;
			else
				y = Event.current.mousePosition.y - tooltip.height / 2;

			// It sits 50 pixels right of the cursor, or flips to the left when it would pass the
			// right edge.
			if ((Event.current.mousePosition.x + 50 + tooltip.width) > Screen.width)
				x = Event.current.mousePosition.x - tooltip.width - 50;
			else
				x = Event.current.mousePosition.x + 50;

			GUI.Label(new Rect(x, y, tooltip.width, tooltip.height), tooltip, string.Empty);
		}
	}
	
	/// <summary>
	/// May return null before any Update has enabled a camera.
	/// </summary>
	public Camera GetCameraInUse()
	{
		return camInUse;
	}
}
