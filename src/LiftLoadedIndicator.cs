/*
 * Sits on a lift bed and docks a robot that enters. It picks a target transform for the facing
 * that the pickTarget flags request, turns the robot's physics off, and smoothly moves and rotates
 * the robot there. It then counts down LiftTime and operates the lift. While the lift moves, the
 * robot is pinned to the target. Once the lift stops, physics come back and a green message
 * follows the red one sent at docking. LiftAutoDetectRobot re-arms pickTarget and the facing flags
 * from the lift's entry trigger.
 */
using UnityEngine;

public class LiftLoadedIndicator : RobotCollisionBehaviour {

	float i;
public float boostLengthSeconds = 1.0f;

	public float LiftTime;
	bool working;
	
	LiftController Lift;
	
	public int LiftNumber = 1;

	bool AlignRobot;
	public float factor = 0.01f;
	public float factorDown = 0.01f;
	Transform startTransform;
	public Transform targetTransform;
	float elapsedTime  = 0;
	
	public Transform LookingOut;
	public Transform LookingIn;

	public bool pickTarget;
	public bool RobotPlacement_ComforMode;
	public bool pickTargetToFaceIN;
	public bool pickTargetToFaceOUT;
	MessageCenterOPRST myMsgCtr;
	bool YouCanSendGreen;
	
	public InputController IC_hack;
	void Start () 
	{
		myMsgCtr = GameObject.Find("MessageCenter").GetComponent<MessageCenterOPRST>();
		Lift = transform.parent.parent.GetComponent<LiftController>();
		pickTarget = true;
	}
	
	// Update is called once per frame
	void Update () 
	{	
		if(AlignRobot)
		{
		elapsedTime += Time.deltaTime;
		targetTransform.position = new Vector3(targetTransform.position.x,targetTransform.position.y, targetTransform.position.z);
		
		// startTransform refers to the robot's own Transform, set on entry, so each frame lerps
		// from the robot's current pose. This eases toward the target rather than moving linearly.
		currentRobot.transform.position = Vector3.Lerp(startTransform.position, targetTransform.position,elapsedTime/boostLengthSeconds);
		
        currentRobot.transform.rotation = Quaternion.Slerp(startTransform.rotation, targetTransform.rotation,elapsedTime/boostLengthSeconds);
        
        // Once the fraction passes 0.99, alignment ends and the lift countdown in OnTriggerStay
        // begins.
        if(elapsedTime/boostLengthSeconds>0.99f)
        {
        	AlignRobot = false;
			working = true;
			elapsedTime = 0;		
		}
		}
	}
	
	void OnTriggerEnter (Collider c) 
	{
		if(CollisionEnterIsRobot(c) && pickTarget)
		{ 
			// If both facing flags are set, the OUT branch runs last and its target wins. If
			// neither is set, targetTransform keeps its previous value.
			if(pickTargetToFaceIN)
			{
				if(!RobotPlacement_ComforMode)
					targetTransform = LookingIn;
				else
					targetTransform = this.transform;
				// The target marker itself is moved to the robot's height plus factor, so the
				// robot's height sets the dock height.
				targetTransform.position = new Vector3(targetTransform.position.x, currentRobot.position.y+factor, targetTransform.position.z);
				
				pickTarget = false;
			}
			if(pickTargetToFaceOUT)
			{
				if(!RobotPlacement_ComforMode)
					targetTransform = LookingOut;
				else
					targetTransform = this.transform;
				targetTransform.position = new Vector3(targetTransform.position.x, currentRobot.position.y+factorDown, targetTransform.position.z);

				pickTarget = false;
				GameObject.Find("GUI").GetComponent<GameUI>().CustomCameraView_Lift (LiftNumber);	
			}
			startTransform = currentRobot;
			
			
			AlignRobot = true;
			
			//Stop Robot
			currentRobot.GetComponent<RobotControl>().turnOffPhysics();
			
			myMsgCtr.BroadCastMessage_OPRST( MessageCenterOPRST.MessageID.MSG_LIFT_RED, string.Empty);
			// This allows at most one green message per docking, sent from OnTriggerStay once the
			// lift has stopped.
			YouCanSendGreen = true;
			
		}
		else if(CollisionEnterIsRobot(c) && Lift.curState==LiftController.State.Working && pickTarget)
		{ 
		}
	}
	
	void OnTriggerExit (Collider c) 
	{
		if(CollisionExitIsEndRobot(c) && Lift.curState!=LiftController.State.Working )
		{
		}
		
	}
	
	void OnTriggerStay(Collider c)
	{
		if(CollisionExitIsRobot(c) && working)
		{
			
			// With LiftTime 2, the lift is operated about 2 seconds after alignment ends. Operate
			// toggles direction based on the lift's current state.
			i += Time.deltaTime*(1/LiftTime);
			if(i >1)
			{
				working = false;
				transform.parent.parent.GetComponent<LiftController>().Operate();
				i = 0;
			}
		}
		// While the lift moves, the robot is snapped to the target on each stay so it rides the
		// bed.
		if(CollisionExitIsRobot(c) && Lift.curState == LiftController.State.Working && targetTransform!=null)
		{
			currentRobot.GetComponent<RobotControl>().turnOffPhysics();
			if(!pickTarget)
			currentRobot.transform.position = targetTransform.position;
		}
		// Physics return only when the lift is idle, no countdown is pending and alignment has
		// finished.
		if(CollisionExitIsRobot(c) && Lift.curState != LiftController.State.Working && !working && !AlignRobot)
		{	
			currentRobot.GetComponent<RobotControl>().turnOnPhysics();
			if(YouCanSendGreen)
			{
				// The green signal follows 3 seconds after physics return.
				Invoke ("SendGreenSignal",3f);
				YouCanSendGreen = false;
			}
		}
			
	}
	void SendGreenSignal()
	{	
		myMsgCtr.BroadCastMessage_OPRST( MessageCenterOPRST.MessageID.MSG_LIFT_GREEN, string.Empty);
	}
	
}
