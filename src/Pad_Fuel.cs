/*
 * Pad that accepts a grabbable fuel item placed inside it. Once the item is released, it is
 * retagged and frozen, and after 5 seconds it is recorded as collected by its FuelIndex, faded and
 * destroyed. The tag changes to "Abandoned" on placement, so the stay check does not pick the item
 * up again. The fuelPlaced and FuelIndexCollected fields carry the item between placement, cancel
 * and dump.
 */
using UnityEngine;
using System.Collections;

public class Pad_Fuel : RobotCollisionBehaviour
{
	private OperationResetGameLogic gamelogic;
	private int FuelIndexCollected;
	private GameObject fuelPlaced;
	
	private float time = 0.5f;
	private Vector3 shakeAmount = new Vector3(0.0009f,0.0009f,0.0009f);
	private Vector3 punchamount = new Vector3(0.01f, 0.02f, 0.0006f);
	private AudioManager myAudioManager;

	// Use this for initialization
	void Start ()
	{
		gamelogic = GameObject.Find ("OperationResetGameLogic").GetComponent<OperationResetGameLogic>();
		transform.Find ("p_FuelPipe").Find ("p_FuelEffect").GetComponent<ParticleEmitter>().emit = false;
		transform.Find ("p_FuelPipe").Find ("p_FuelEffect").Find("Sparks").GetComponent<ParticleEmitter>().emit = false;
		myAudioManager = GameObject.Find ("AudioManager").GetComponent<AudioManager>();
	}
	
	void OnTriggerStay(Collider c)
	{
		// IsCarryingFuel must be false, so an item still held by the gripper is not taken. The
		// pending-invoke check means only one item is processed at a time.
		if(c.gameObject.tag.Equals ("Grabbable") && !IsInvoking ("DoFuelDump") && !gamelogic.IsCarryingFuel)
		{
			fuelPlaced = c.gameObject;
			iTween.ShakeScale(fuelPlaced,iTween.Hash("amount",shakeAmount,"time",time));
			FuelIndexCollected = c.gameObject.GetComponent<Fuel_Item>().FuelIndex;
			StartCoroutine(TurnONOFFEmit(true, 0.0f));
			
			c.gameObject.tag = "Abandoned";
			// FreezeAll holds the item still on the pad during the 5 second wait.
			c.gameObject.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
			
			myAudioManager.PlaySound (AudioManager.MessageID.PLAY_SOUND_FUELPAD, false, 1.0f);
			
			Invoke ("DoFuelDump",5f);
		}
	}
	
	void OnTriggerExit(Collider c)
	{
		// Only the placed item leaving cancels; its tag was already changed to "Abandoned".
		if(c.gameObject == fuelPlaced && IsInvoking ("DoFuelDump"))
		{
			Debug.Log ("fuel dump pad cancled");
			fuelPlaced = null;
			// Zero marks that no item is pending; the same value is restored after a dump.
			FuelIndexCollected = 0;
			CancelInvoke("DoFuelDump");
			StartCoroutine(TurnONOFFEmit(false, 0.0f));
		}
	}
	
	void DoFuelDump()
	{	
		myAudioManager.StopSoundWithFade();
				
		OperationResetGameLogic.SetFuelCollected(FuelIndexCollected);
		gamelogic.DisplayFuelPadMessage();
		// The punch and the 2 second fade play during the same 2 seconds that Destroy waits.
		iTween.PunchScale (fuelPlaced,iTween.Hash("amount",punchamount,"time",time));
		iTween.FadeTo(fuelPlaced,iTween.Hash("alpha",0,"time",2,"easetype",iTween.EaseType.linear,"onComplete","destroy"));
		// Removed once the 2 second fade has played.
		Destroy(fuelPlaced, 2);
		FuelIndexCollected = 0;
		StartCoroutine(TurnONOFFEmit(false, 0.0f));
		}	
	/// <summary>
	/// Sets both the fuel effect emitter and its Sparks child to blnON after the given delay; every
	/// caller here passes zero.
	/// </summary>
	private IEnumerator TurnONOFFEmit(bool blnON, float timetostart)
	{
		yield return new WaitForSeconds(timetostart);
		transform.Find ("p_FuelPipe").Find ("p_FuelEffect").GetComponent<ParticleEmitter>().emit = blnON;
		transform.Find ("p_FuelPipe").Find ("p_FuelEffect").Find("Sparks").GetComponent<ParticleEmitter>().emit = blnON;
	}
	
}
