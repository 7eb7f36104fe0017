/*
 * Crystal that the vacuum robot sucks up. While a vacuum-equipped robot stays in its trigger with
 * the vacuum joint moving, it records CrystalIndex as collected and shows instructions. It then
 * plays an effect and sound and shrinks away before destroying itself. At start it destroys itself
 * at once if the game logic already lists the crystal as collected or dropped.
 */
using UnityEngine;

public class PickupTheCrystal : RobotCollisionBehaviour 
{
    public int CrystalIndex = 1;
	public Texture2D Blue;
	public Texture2D yellow;
    		
    private OperationResetGameLogic OPRGameLogic;
   	private AudioManager myAudioManager;
	
	public bool blnIsCollected;
	/// <summary>
	/// Setting IsCollected to true destroys the object at once. OnTriggerStay writes the backing
	/// field directly so the shrink can finish before its onComplete destroy.
	/// </summary>
	public bool IsCollected 
	{
		get{	return blnIsCollected; }
		set{	
				blnIsCollected = value; 
				if(value) //if value is true then destroy
					destroy();
		}
	}
	
    void Awake()
    {
        OPRGameLogic = GameObject.Find ("OperationResetGameLogic").GetComponent<OperationResetGameLogic>();
    }

	// Use this for initialization
	void Start () {
        //to check if this crystal has previously been collected
		IsCollected = OperationResetGameLogic.CheckCrystalCollected(CrystalIndex) || OperationResetGameLogic.CheckCrystalDropped (CrystalIndex);
		
		myAudioManager = GameObject.Find ("AudioManager").GetComponent<AudioManager>();
	}
	
	// Update is called once per frame
	void Update () {
		// Finds the game logic again if the reference has become null.
		if(!OPRGameLogic)
			OPRGameLogic = GameObject.Find ("OperationResetGameLogic").GetComponent<OperationResetGameLogic>();
	}
	
	
	void OnTriggerEnter (Collider c) {
		
	
	}
	
	void OnTriggerStay (Collider c) {
		
		// At most two crystals can be held; the count is checked before this crystal is added.
		if(CollisionExitIsRobot(c) && OperationResetGameLogic.GetCrystalCollectedCount()<2 && OperationResetGlobalVars.CurrentRobotFeature == RobotSelection.RobotFeature.ROBOT_VACUUM && !IsCollected)
		{
			if(UnityExtensions.FindInChildren(currentRobot,"Vacuum").GetComponent<AnimationJoint>().IsMoving)
			{
				OperationResetGameLogic.SetCrystalCollected (CrystalIndex);
				OPRGameLogic.DisplayCrystalInstructions();
				blnIsCollected = true;
				
				transform.Find ("p_Crystaleffect").particleSystem.Play();
				
				iTween.ScaleTo(gameObject,iTween.Hash("scale",new Vector3(0,0,0),"time",2.6f,"easeType",iTween.EaseType.easeInSine,"onComplete","destroy"));
			
				// The sound is skipped if the audio manager is already playing, so overlapping
				// pickups don't restart it.
				if (!myAudioManager.isPlaying())
				{
				myAudioManager.PlaySound (AudioManager.MessageID.PLAY_SOUND_CRYSTAL, false, .5f);
				}
			}
		}
		
	}
	
	void destroy()
	{
		Destroy(gameObject);
	}
}
