using UnityEngine;

/// <summary>
/// While enabled, the player drives the loaded robot with the Vertical and Horizontal axes.
/// </summary>
public class InputController : MonoBehaviour
{
	public float speed = 5f;
	public float turnSpeed = 90f;

	void FixedUpdate()
	{
		GameObject robot = GetComponent<ChallengeManager>().currentRobot;
		robot.rigidbody.velocity = robot.transform.forward * Input.GetAxis("Vertical") * speed;
		robot.transform.Rotate(Vector3.up, Input.GetAxis("Horizontal") * turnSpeed * Time.fixedDeltaTime);
	}

	// The robot stops when the player's control is taken away; at unload the manager or robot may be gone.
	void OnDisable()
	{
		ChallengeManager manager = GetComponent<ChallengeManager>();
		if(manager && manager.currentRobot)
			manager.currentRobot.rigidbody.velocity = Vector3.zero;
	}
}
