using UnityEngine;

/// <summary>
/// Gives the player control only while the robot is in an unlocked zone, and pushes it back when it
/// drives into a locked one.
/// </summary>
public class InputControllerLock : MonoBehaviour {

	private const float RayCastDistance = 1000;
	private InputController inputController;
	private Transform robot;
	private Vector3 lastPosition;
	private Vector3 delta;
    private bool wasMobile;
	private int MyZone;
	
	void Start()
	{
        wasMobile = false;
		inputController = FindObjectOfType(typeof(InputController)) as InputController;
		
		// Handle any pre-existing robot
		ChallengeManager manager = FindObjectOfType(typeof(ChallengeManager)) as ChallengeManager;
		// Subscribing first and then checking currentRobot handles a robot that loads either
		// before or after this Start runs.
		manager.RobotLoaded += OnRobotLoad;
		
		if(manager.currentRobot)
		{
			OnRobotLoad(manager.currentRobot.transform);
		}
	}
	
	void OnRobotLoad(Transform robot)
	{
		this.robot = robot;
		delta = Vector3.zero;
		lastPosition = robot.position;
	}

	/// <summary>
	/// Does nothing until OnRobotLoad has set robot.
	/// </summary>
	void FixedUpdate()
	{
		if(robot == null)
			return;
		//get the zone wherein the robot is current located.
		MyZone = ZoneDetector();
			if(RobotCControl.state == TEmulatorState.programming)
			{
				// If the robot is being programmed, don't give any control to the player
				delta = Vector3.zero;
				lastPosition = robot.position;
                wasMobile = false;				
				inputController.enabled = false;
			}
			else if(OperationResetGameLogic.CheckZoneUnlocked(MyZone))
			{
				// Otherwise, give player control while the zone is unlocked
				delta = (robot.position - lastPosition) / Time.fixedDeltaTime;
				lastPosition = robot.position;
				inputController.enabled = true;
        		wasMobile = true;
			}
			else
			{
        		if(wasMobile)
				{
                    // if robot previously mobile but now is at a locked zone
                    robot.position = lastPosition;
                    lastPosition -= delta * .3f * Time.fixedDeltaTime;
                    inputController.enabled = true;
                }
                else
				{
                    // A robot that never moved in an unlocked zone gets no control at all here.
                    inputController.enabled = false;
                }
			}
	}
	
	/// <summary>
	/// Casts down from one unit above the robot onto layer 8, and returns 0 when nothing is hit.
	/// </summary>
	int ZoneDetector ()
	{
		//layer that is recognised to be in a zone
		int zoneMask = 1<<8;
		RaycastHit hit;
		Ray downRay = new Ray(robot.position + Vector3.up , -Vector3.up);
		if (Physics.Raycast (downRay, out hit, RayCastDistance, zoneMask))
		{
			// Takes the zone number from the last character of the hit object's name, so "Zone3"
			// gives 3; this supports zones 0 to 9 only, and a name ending in a non-digit throws.
			return int.Parse(hit.transform.gameObject.name[hit.transform.gameObject.name.Length-1].ToString());
		}
		return 0;
	}
}
