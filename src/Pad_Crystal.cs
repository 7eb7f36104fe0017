/*
 * Pad that reacts when a robot carrying at least one collected crystal enters: it plays a sound
 * and effect, and after 4 seconds on the pad it drops the crystals through
 * OperationResetGameLogic. Leaving before then cancels the pending drop and stops the effect and
 * sound. The activated flag prevents a second drop until something leaves.
 */
using UnityEngine;

public class Pad_Crystal : RobotCollisionBehaviour {
    private bool activated;
   	private AudioManager myAudioManager;
	
    void Start()
    {
        myAudioManager = GameObject.Find ("AudioManager").GetComponent<AudioManager>();
    }
    void OnTriggerEnter (Collider c) {
        Debug.Log (OperationResetGameLogic.GetCrystalDroppedCount ()+"----"+OperationResetGameLogic.GetCrystalCollectedCount ());
        // The IsInvoking check keeps a second entry from restarting the 4 second timer.
        if(CollisionEnterIsBeginRobot (c) && OperationResetGameLogic.GetCrystalCollectedCount()>0 && !IsInvoking("DoProcessCrystal") && !activated)
        {
            Debug.Log ("Crystal pad hit");
            //play sound here
       	    myAudioManager.PlaySound (AudioManager.MessageID.PLAY_SOUND_CRYSTALPAD, false, 1.0f);

            transform.Find("p_CrystalPadEffect").particleSystem.Play();
            Invoke ("DoProcessCrystal",4f);
        }
    }

    void OnTriggerExit (Collider c) {
        if(CollisionExitIsEndRobot (c) && IsInvoking("DoProcessCrystal"))
        {
            Debug.Log ("Process Crystal cancled");
            transform.Find("p_CrystalPadEffect").particleSystem.Stop();
            CancelInvoke("DoProcessCrystal");
            
            //stop sound here
			myAudioManager.StopSound();
        }
        // This reset runs on any trigger exit, not only the robot's, so anything leaving re-arms
        // the pad.
        activated = false;

    }

    void DoProcessCrystal()
    {
        Debug.Log ("Crystal pad completed");

        OperationResetGameLogic.DropCrystals();
        activated = true;
    }
}
