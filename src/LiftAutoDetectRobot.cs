/*
 * Trigger volume beside a lift. When a robot enters, it sets the lift bed's indicator to pick a
 * facing. After the robot has stayed inside for WaitTime seconds, it operates the parent
 * LiftController toward Tostate. The operate flag is armed on entry and cleared when the countdown
 * fires, so one entry triggers at most one Operate call.
 */
using UnityEngine;

public class LiftAutoDetectRobot : RobotCollisionBehaviour {

	float i;
	public float WaitTime = 3f;
	
	public LiftController.State Tostate;
	
	bool operate;
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{	
	}
	
	void OnTriggerEnter (Collider c) 
	{
		if(CollisionEnterIsRobot(c))
		{
			operate = true;
			
			transform.parent.Find ("LiftBed").Find("LiftLoadedIndicator").GetComponent<LiftLoadedIndicator>().pickTarget = true;
			// A lift being sent up makes the indicator face the robot out; any other target state
			// makes it face in.
			if(Tostate == LiftController.State.LiftUP)
				{
				transform.parent.Find ("LiftBed").Find("LiftLoadedIndicator").GetComponent<LiftLoadedIndicator>().pickTargetToFaceIN = false;
				transform.parent.Find ("LiftBed").Find("LiftLoadedIndicator").GetComponent<LiftLoadedIndicator>().pickTargetToFaceOUT = true;
				}
			else
				{
				transform.parent.Find ("LiftBed").Find("LiftLoadedIndicator").GetComponent<LiftLoadedIndicator>().pickTargetToFaceIN = true;
				transform.parent.Find ("LiftBed").Find("LiftLoadedIndicator").GetComponent<LiftLoadedIndicator>().pickTargetToFaceOUT = false;
				}
			GameObject.Find ("GUI").GetComponent<GameUI>().CustomCameraView_Lift_RevertBack();	
		}
	}
	
	void OnTriggerExit (Collider c) 
	{
		// Leaving restarts the wait.
		if(CollisionExitIsRobot(c))
			i = 0;
	}
	
	void OnTriggerStay(Collider c)
	{
		if(CollisionEnterIsRobot(c) && operate)
		{
			// i grows by deltaTime/WaitTime each stay, so with WaitTime 3 it passes 1 after about
			// 3 seconds inside. A WaitTime of zero makes the step infinite, so the countdown fires
			// on the first stay.
			if(( i += Time.deltaTime*(1/WaitTime) ) >1)
			{
				operate = false;
				transform.parent.GetComponent<LiftController>().Operate(Tostate);
				i = 0;
			}
		}	
	}
	
}
