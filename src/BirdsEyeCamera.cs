/*
 * Pans and zooms an orthographic top-down camera with mouse drag and scroll. Pan stays inside a
 * rectangle and size stays in a range. Position and size reset to defaults once each time the
 * camera is switched off.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class BirdsEyeCamera : MonoBehaviour
{
	public float x;
	public float z;
	private bool setOnDisable = false;

	public float xSpeed = 2;
	public float zSpeed = 2;
	public float scrollSpeed = 100;
	
	public float size = 1.5f;
	public float sizeMin = .5f;
	public float sizeMax = 1.55f;
	
	public float xLimit = .6f;
	public float zLimit = 1.2f;
	
	public void LateUpdate()
	{
		if (!camera.enabled)
		{
			// setOnDisable limits the reset to one run per disabled stretch and is cleared once
			// the camera is back on.
			if (!setOnDisable)
			{
				// reset once to defaults
				size = 1.5f;
				x = 0;
				z = 0;
				camera.orthographicSize = size;
				transform.position = new Vector3(
					z,
					transform.position.y,
					x);
				setOnDisable = true;
			}
			return;
		}
		
		if (setOnDisable)
		{
			setOnDisable = false;
		}


		if ( Input.GetMouseButton(0) || Input.GetMouseButton(2))
		{
			// The pan step scales with size, so a zoomed-out view pans faster: at size 1.5 and
			// xSpeed 2, one unit of Mouse X moves x by -0.06.
			x += Input.GetAxis("Mouse X") * -xSpeed * size * 0.02f;
			z += Input.GetAxis("Mouse Y") * zSpeed * size * 0.02f;
		}
		
		size -= Input.GetAxis("Mouse ScrollWheel") * scrollSpeed;
		
		x = Mathf.Clamp(x, -xLimit, xLimit);
		z = Mathf.Clamp(z, -zLimit, zLimit);
		size = Mathf.Clamp(size, sizeMin, sizeMax);

		camera.orthographicSize = size;
		// x is written to world Z and z to world X.
		transform.position = new Vector3(
			z,
			transform.position.y,
			x);
	}
}
