using System.Linq;
using UnityEngine;

public class RobotControl : MonoBehaviour
{
	// The robot stops following physics and is placed by script.
	public void turnOffPhysics()
	{
		rigidbody.velocity = Vector3.zero;
		rigidbody.isKinematic = true;
	}

	public void turnOnPhysics()
	{
		rigidbody.isKinematic = false;
	}

	// World bounds of the robot's solid colliders.
	public Bounds CalculateBounds()
	{
		Collider[] colliders = GetComponentsInChildren<Collider>().Where(c => !c.isTrigger).ToArray();
		Bounds bounds = colliders[0].bounds;
		foreach (Collider c in colliders)
			bounds.Encapsulate(c.bounds);
		return bounds;
	}
}
