/*
 * Orbits the camera around a point offset from Target in Target's local axes. Left-drag sets yaw
 * and pitch and scroll sets distance, with pitch and distance clamped every frame.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class MouseOrbitImproved : MonoBehaviour
{
	public Transform Target;
	public Vector3 LookAtOffset;

	public float xSpeed = 2.0f;
	public float ySpeed = -1f;
	public float scrollSpeed = 100;
	
	public float distance = 65f;
	public float distanceMin = 50;
	public float distanceMax = 150;
	
	public float yMinLimit = 10;
	public float yMaxLimit = 80;

	public float x = -90;
	public float y = 40;

	private void Start()
	{
	}
	
	private void OnEnable()
	{
		if(rigidbody)
			rigidbody.freezeRotation = true;
	}
	
	public void LateUpdate()
	{
		if (!Target)
			return;

		if (enabled)
		{
			if (Input.GetMouseButton(0))
			{
				// Drag steps scale with distance, so wider orbits turn faster; with the default
				// negative ySpeed, moving the mouse up lowers the pitch.
				x += Input.GetAxis("Mouse X") * xSpeed * distance * 0.02f;
				y += Input.GetAxis("Mouse Y") * ySpeed * distance * 0.02f;
			}
			distance -= Input.GetAxis("Mouse ScrollWheel") * scrollSpeed;
		}

		y = Mathf.Clamp(y, yMinLimit, yMaxLimit);
		distance = Mathf.Clamp(distance, distanceMin, distanceMax);

		Quaternion rotation = Quaternion.Euler(y, x, 0);
		
		Vector3 turnCenter = Target.position + Target.TransformDirection(LookAtOffset);
		
		// Position
		Vector3 position = rotation * -Vector3.forward * distance + turnCenter;
		
		transform.position = position;
		transform.rotation = rotation;

		// Orthographic size is set to the half-height of the perspective view at that distance, so
		// either projection frames alike: distance 65 with a 60-degree field of view gives about
		// 37.5.
		camera.orthographicSize = distance * Mathf.Tan(Mathf.PI / 180 * camera.fieldOfView / 2);
	}
}
