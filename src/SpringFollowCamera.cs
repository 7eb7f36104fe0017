/*
 * Keeps a rigidbody camera behind and above Target with a spring-damper force toward a desired
 * point, and turns it each physics step to look at an offset point on Target. Scroll changes the
 * follow distance. ResetPosition snaps straight to the desired point.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class SpringFollowCamera : MonoBehaviour
{
	public Transform Target;
	public Vector3 DesiredOffset;
	public Vector3 LookAtOffset;

	public float Stiffness = 800;
	public float Damping = 80;

	public float smoothTime = 0.5f;

	public float scrollSpeed = 100;

	public float distance = 65f;
	public float distanceMin = 50;
	public float distanceMax = 150;


	void OnEnable()
	{
		ResetPosition();
	}

	public void ResetPosition()
	{
		// Does nothing while this component is disabled.
		if (!this.enabled)
			return;

		if (Target)
		{
			transform.position = GetDesiredPosition();
		}
	}

	protected Vector3 GetDesiredPosition()
	{
		// Reads the scroll axis on every call, so zoom is applied from FixedUpdate and
		// ResetPosition.
		distance = Mathf.Clamp(distance - Input.GetAxis("Mouse ScrollWheel") * scrollSpeed, distanceMin, distanceMax);
		// The distance lies along the normalized up-and-back diagonal: 65 gives about (0, 46, -46)
		// in Target's local axes.
		Vector3 distFromStart = new Vector3(0,1,-1).normalized * distance;

		Vector3 desiredOffset = DesiredOffset + distFromStart;

		return Target.position + Target.TransformDirection(desiredOffset);
	}

	private void FixedUpdate()
	{
		if (Target == null)
			return;

		Vector3 turnCenter = Target.position + Target.TransformDirection(LookAtOffset);
		transform.LookAt(turnCenter, Target.up);

		Vector3 displacement = transform.position - GetDesiredPosition();
		// Pulls toward the desired point in proportion to the gap (Stiffness) and resists the
		// current velocity (Damping).
		Vector3 springAccel = -Stiffness*displacement - Damping*rigidbody.velocity;
		rigidbody.AddForce(springAccel);
	}
}
