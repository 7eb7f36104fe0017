using UnityEngine;

/// <summary>
/// A motor-driven joint of a robot tool (vacuum fan, gripper claw). A robot program sets speed
/// (degrees a second); the motor turns the parts under the joint, so the tool itself stays put.
/// </summary>
public class AnimationJoint : MonoBehaviour
{
	public float speed;

	public bool IsMoving { get { return speed != 0; } }

	void Update()
	{
		foreach (Transform part in transform)
			part.Rotate(Vector3.up, speed * Time.deltaTime);
	}
}
