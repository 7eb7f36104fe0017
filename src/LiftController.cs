/*
 * Moves a lift bed between two marker heights and tracks its state. The CallLift and Operate
 * methods set the desired state and the target position. FixedUpdate sees that curState differs
 * from state and starts MoveLiftCoRoutine. The coroutine lerps the bed, keeps curState at Working
 * while it moves, then sets the final state and sends an achievement.
 */
using UnityEngine;
using System.Collections;

public class LiftController : MonoBehaviour {

	public enum State 
	{
		LiftUP=0, Working=1, LiftDown=2,
	}
	
	public State curState;
	public State state;
	GameObject LiftBed;
	Vector3 LiftLevelUp;
	Vector3 LiftLevelDown;
	Vector3 LiftTargetPos;
	public float LiftTime;
	private AudioManager myAudioManager;
		// Use this for initialization
	void Start () 
	{
		curState = State.LiftDown;
		state = State.LiftDown;
		LiftBed = transform.Find ("LiftBed").gameObject;
		// Both levels keep the bed's starting x and z and take only the height from the
		// LiftLevelDown and LiftLevelUp child markers.
		LiftLevelDown = new Vector3(LiftBed.rigidbody.position.x, transform.Find("LiftLevelDown").position.y, LiftBed.rigidbody.position.z);
		LiftLevelUp = new Vector3(LiftBed.rigidbody.position.x, transform.Find("LiftLevelUp").position.y, LiftBed.rigidbody.position.z);
		LiftTargetPos = LiftLevelUp;
		myAudioManager = GameObject.Find("AudioManager").GetComponent<AudioManager>();
		}
	
	// Update is called once per frame
	void FixedUpdate () 
	{
		// Working blocks a second coroutine from starting while the bed is moving.
		if(curState != state && curState!=State.Working)
		 StartCoroutine(MoveLiftCoRoutine(state));
	}
	
	/// <summary>
	/// The state parameter shadows the field; it is the target state captured when the coroutine
	/// started.
	/// </summary>
	IEnumerator MoveLiftCoRoutine(State state)
	{
		float i = 0;
		while (i<1)
		{
			curState = State.Working;
			
			i += Time.deltaTime*(1/LiftTime);
			
			// This lerps from the current position with a growing fraction i, so the bed eases out
			// and arrives when i reaches 1. With LiftTime 2 that takes about 2 seconds.
			// LiftTargetPos is read every frame, so retargeting mid-move redirects the bed.
			LiftBed.rigidbody.position = Vector3.Lerp(LiftBed.rigidbody.position, LiftTargetPos,i);
			yield return null;
			
			if(i>0.25)
			curState = state;
		}
		curState = state;
		Session.current.SendAchievements (new AchievementRef[] {
    			new AchievementRef("RVW-ORST-1-LIFT-1"),
		});
	}
	
	public void CallLift_Up ()
	{
			state = State.LiftUP;
			LiftTargetPos = LiftLevelUp;
	}
	
	public void CallLift_Down() 
	{
			state = State.LiftDown;
			LiftTargetPos = LiftLevelDown;
	}
	
	public void Operate ()
	{
		//Play Sound
		myAudioManager.PlaySound (AudioManager.MessageID.PLAY_SOUND_LIFT, false, .4f);
		// Operate toggles: an up lift goes down, and a Working or down lift goes up.
		if (curState == State.LiftUP)
			CallLift_Down ();
		else
			CallLift_Up ();
	}
	
	public void Operate (State s)
	{
		// A request for the state the lift is already in is ignored. While the bed moves, curState
		// is Working, so any request is accepted and retargets it.
		if(curState!=s)
		{
			Debug.Log ("Try playing sound");

			//Play Sound
			myAudioManager.PlaySound (AudioManager.MessageID.PLAY_SOUND_LIFT, false, .5f);
			
			if (s== State.LiftDown)
				CallLift_Down ();
			else
				CallLift_Up ();
		}
	}
}
