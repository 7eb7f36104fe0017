using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the scripts that react to a robot in their trigger. A collider belongs to a robot when
/// its object or a parent has a RobotControl; that robot becomes currentRobot.
/// </summary>
public class RobotCollisionBehaviour : MonoBehaviour
{
	protected Transform currentRobot;

	// The robot's colliders inside the trigger.
	HashSet<Collider> inside = new HashSet<Collider>();

	protected bool IsRobotCollision(Collider c)
	{
		for (Transform t = c.transform; t != null; t = t.parent)
		{
			if (t.GetComponent<RobotControl>())
			{
				currentRobot = t;
				return true;
			}
		}
		return false;
	}

	protected bool CollisionEnterIsRobot(Collider c)
	{
		return IsRobotCollision(c);
	}

	protected bool CollisionExitIsRobot(Collider c)
	{
		return IsRobotCollision(c);
	}

	// True when the first collider of the robot enters.
	protected bool CollisionEnterIsBeginRobot(Collider c)
	{
		return IsRobotCollision(c) && inside.Add(c) && inside.Count == 1;
	}

	// True when its last collider leaves.
	protected bool CollisionExitIsEndRobot(Collider c)
	{
		return IsRobotCollision(c) && inside.Remove(c) && inside.Count == 0;
	}
}
