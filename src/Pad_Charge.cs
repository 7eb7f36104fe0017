/*
 * A discharge pad that unlocks its zone. When a robot enters while carrying the charge, it plays
 * the charge-pad sound, starts particles and schedules DoDischarge four seconds later. Leaving the
 * trigger before then cancels the schedule and stops the sound and particles. A pad whose zone is
 * already unlocked at Start, or that finishes discharging, shows its checkmark. While sound is
 * enabled, Update then restarts the pad's own AudioSource whenever it stops, which keeps it
 * looping.
 */
using UnityEngine;

public class Pad_Charge : RobotCollisionBehaviour {

    private bool activated = false;
    public int Zone;

    AudioManager myAudioManager;

    void Start()
    {               
        myAudioManager = GameObject.Find("AudioManager").GetComponent<AudioManager>();

        if (OperationResetGameLogic.CheckZoneUnlocked(Zone))
        {
            activated = true;
            // Particles start off in both cases, so only an active discharge shows the effect.
            transform.Find("checkmark").GetComponent<MeshRenderer>().enabled = true;
        }
        else
        {
            transform.Find("checkmark").GetComponent<MeshRenderer>().enabled = false;
        }
        transform.Find("p_ChargeEffect").GetComponent<ParticleEmitter>().emit = false;
    }

    void Update()
    {
        if (activated && Options.enableSound && !GetComponent<AudioSource>().isPlaying)
        {
            GetComponent<AudioSource>().Play();
        }
    }

	void OnTriggerEnter(Collider c)
	{
		// The IsInvoking test stops a re-entry from restarting the four-second timer. The
		// activated test makes an already unlocked pad ignore robots.
		if (CollisionEnterIsBeginRobot(c) && OperationResetGameLogic.IsCharged && !IsInvoking("DoDischarge") && !activated)
		{
			myAudioManager.PlaySound (AudioManager.MessageID.PLAY_SOUND_CHARGEPAD);
			transform.Find("p_ChargeEffect").GetComponent<ParticleEmitter>().emit = true;

			// The robot must stay on the pad for the full four seconds, or OnTriggerExit cancels
			// the unlock.
			this.Invoke("DoDischarge", 4.0f);
		}
		
	}
	void OnTriggerExit(Collider c)
	{
		if (CollisionExitIsEndRobot(c) && IsInvoking("DoDischarge"))
        {
            Debug.Log("discharge pad cancled");
            CancelInvoke("DoDischarge");
            // This stops the shared camera AudioSource, which halts whatever sound it is playing,
            // not only the pad's.
            myAudioManager.StopSound();
            transform.Find("p_ChargeEffect").GetComponent<ParticleEmitter>().emit = false;
        }
    }

    private void DoDischarge()
    {
        //powerup pad
        transform.Find("p_ChargeEffect").GetComponent<ParticleEmitter>().emit = false;

        activated = true;
        transform.Find("checkmark").GetComponent<MeshRenderer>().enabled = true;

        // Unlocking goes through the static game logic, so at the next Start, pads for this zone
        // begin already activated.
        OperationResetGameLogic.UnlockZone(Zone);

        //renable movement
        GameObject.Find("BrainCube").GetComponent<InputController>().enabled = true;
    }
}
