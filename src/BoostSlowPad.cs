/*
 * Carries a robot across a boost pad without physics. When a robot enters the trigger and no
 * flight is running for the parent pad group, it turns off the robot's physics, aims at the child
 * "boostTarget", sets the shared IsFying flag on the parent BoostSlowPadControl and plays the
 * boost sound. Update then moves and turns the robot a little each frame. Once the time runs out
 * it clears the flag, turns physics back on and sends an achievement.
 */
using UnityEngine;

public class BoostSlowPad : RobotCollisionBehaviour {

    public bool isBoost = false;
    /// <summary>
    /// This holds a reference to the robot's own Transform, not a copy, so each frame lerps from
    /// the robot's current pose and the robot keeps closing a share of the remaining gap.
    /// </summary>
    Transform startTransform;
    Transform targetTransform;
    bool applyForce = false;
    private float boostLengthSeconds = 2.0f;
    private float elapsedTime = 0.0f;
    AudioManager myAudioManager;
	void Start ()
	{
        myAudioManager = GameObject.Find("AudioManager").GetComponent<AudioManager>();
    }
	void Update ()
	{
        if (applyForce && currentRobot != null)
        {
            elapsedTime += Time.deltaTime;

            // This copies the robot's height onto the target, so the lerp moves the robot only
            // horizontally.
            targetTransform.position = new Vector3(targetTransform.position.x, currentRobot.transform.position.y, targetTransform.position.z);

            // The factor is elapsed / 2 / 10, so it grows from 0 to about 0.099 by the end of the
            // flight, e.g. 0.05 at one second.
            currentRobot.transform.position = Vector3.Lerp(startTransform.position, targetTransform.position, elapsedTime / boostLengthSeconds/10);
            currentRobot.transform.rotation = Quaternion.Slerp(startTransform.rotation, targetTransform.rotation, elapsedTime / boostLengthSeconds/10);


            // With a length of 2.0 seconds, the flight ends once elapsed passes 1.98 seconds.
            if ((elapsedTime / boostLengthSeconds)> 0.99f)
            {
                applyForce = false;
				
				transform.parent.GetComponent<BoostSlowPadControl>().IsFying = false;

                currentRobot.GetComponent<RobotControl>().turnOnPhysics();
                Session.current.SendAchievements(new AchievementRef("RVW-ORST-1-BOOSTPAD-1"));
            }
        }
    }
    void OnTriggerEnter(Collider c)
    {
		// The parent's IsFying flag stops a second pad under the same parent from starting a
		// flight while one is running.
		if (CollisionEnterIsRobot (c) && !applyForce && !transform.parent.GetComponent<BoostSlowPadControl>().IsFying)
        {
			currentRobot.GetComponent<RobotControl>().turnOffPhysics();
			startTransform = currentRobot.transform;
			targetTransform = transform.Find("boostTarget");

			elapsedTime = 0.0f;
			applyForce = true;
			transform.parent.GetComponent<BoostSlowPadControl>().IsFying = true;

			myAudioManager.PlaySound (AudioManager.MessageID.PLAY_SOUND_BOOSTPAD);
        }
    }
}
