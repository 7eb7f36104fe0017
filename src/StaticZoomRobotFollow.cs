/*
 * Keeps the camera over the robot's X and Z at the height it had in Awake, stepping each physics
 * update. Scroll zooms its orthographic size within a range.
 */
using UnityEngine;

public class StaticZoomRobotFollow : MonoBehaviour
{
	ChallengeManager cm;
	Transform robot;

	float y;

	public float scrollSpeed = 100;
	public float size = 1.5f;
	public float sizeMin = .5f;
	public float sizeMax = 1.55f;
	
	private bool setOnDisable = false;
	
	private void Awake()
	{
		cm = (ChallengeManager)FindObjectOfType(typeof(ChallengeManager));
		if (cm != null)
		{
			cm.RobotLoaded += Cm_RobotLoaded;
		}

		// Height is captured once and reused for every later move.
		y = this.transform.position.y;
	}

	void Cm_RobotLoaded( Transform robot )
	{
		this.robot = robot;
	}

	void OnDisable()
	{
		if (cm != null)
			cm.RobotLoaded -= Cm_RobotLoaded;
	}

	void Start()
	{
		
	}

	// use FixedUpdate to sync up with the robot's physics. 
	void FixedUpdate()
	{
		if (robot == null)
			return;

		transform.position = new Vector3(
			robot.position.x,
			y,
			robot.position.z);

		// While the camera is off it still follows, but writes the current size to the camera only
		// once and skips zoom input.
		if (!camera.enabled)
		{
			if (!setOnDisable)
			{
				camera.orthographicSize = size;
				setOnDisable = true;
			}
			return;
		}
		
		if (setOnDisable)
		{
			setOnDisable = false;
		}

		size -= Input.GetAxis("Mouse ScrollWheel") * scrollSpeed;
		
		size = Mathf.Clamp(size, sizeMin, sizeMax);
		
		camera.orthographicSize = size;
	}
}
