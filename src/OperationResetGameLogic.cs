/*
 * Runs the Operation Reset challenge state. It tracks fuel, crystals, charge cubes and zones
 * through session achievements and user variables, and posts dashboard messages through
 * MessageCenterOPRST. The static helpers record pickups and deliveries: each writes session state
 * and most also broadcast a message. Start wires up the robot-load and achievement-earned events.
 * HandleAchievement then reacts to badges, including launching the rocket when the mission
 * achievement arrives. Carried crystals live as a space-delimited index list in the
 * "CrystalsCollected" variable until DropCrystals turns each one into an achievement.
 */
using System;
using UnityEngine;
using System.Linq;

public class OperationResetGameLogic : MonoBehaviour 
{
    private RocketLaunch myRL;
    private MessageCenterOPRST myMsgCtr;
    bool chargeItemInstructionsShown = false;
    bool fuelItemInstructionsShown = false;
    bool crystalInstructionsShown = false;
    bool congratsMessageShown = false;
    bool initialMessageShown = false;

    private HoldObject gripper;
    private AudioManager myAudioManager;
    private VideoManager myVideoManager;
    private TutorialManager myTutorialManager;
    public MouseOrbitImproved staticCamera;

    /// <summary>
    /// These counts are evaluated once, when the class is first used, from Session.current's
    /// achievements at that time. They set the index ranges (1..N) scanned by the Get...Count
    /// methods.
    /// </summary>
    public static readonly int FuelCount = Session.current.GetAchievements().Count(a => a.GetLevelTag() == "FUEL" && a.GetLevel() == Achievement.Level.Motivation);
    public static readonly int CrystalCount = Session.current.GetAchievements().Count(a => a.GetLevelTag() == "CRYSTAL" && a.GetLevel() == Achievement.Level.Motivation);
    public static readonly int ChargeCount = Session.current.GetAchievements().Count(a => a.GetLevelTag() == "CHARGE" && a.GetLevel() == Achievement.Level.Motivation);
    public static readonly int ZoneCount = Session.current.GetAchievements().Count(a => a.GetLevelTag() == "ZONE" && a.GetLevel() == Achievement.Level.Progress);

    /// <summary>
    /// The carried charge cube is stored as its zone number in "CubeCollected"; a missing or
    /// non-numeric value reads as 0, meaning none is carried.
    /// </summary>
    public static bool IsCharged { get { return GetCarriedCharge() > 0; } }
    /// <summary>
    /// False until OnRobotLoaded has found a HoldObject on the robot, and false while it holds
    /// nothing.
    /// </summary>
    public bool IsCarryingFuel { get { return gripper && gripper.Held.Any(); } }

    /// <summary>
    /// Awake runs before any Start, so the rocket visibility and fog are set before other
    /// components begin.
    /// </summary>
    void Awake()
    {
        LoadGameState();
        RenderSettings.fog = OperationResetGlobalVars._FOG;		
    }

    void LoadGameState()
    {
        var r = GameObject.Find("p_shuttleRocket").GetComponent<MeshRenderer>();
        // The static shuttle model is hidden once the session already holds the mission-complete
        // achievement.
        r.enabled = !Session.current.CheckAchievement(new AchievementRef("RVW-ORST-3-OPERATIONRESET-1"));

    }

    void Start () 
    {
        myRL = GameObject.Find("p_shuttleRocketLaunchable").GetComponent<RocketLaunch>();
        myMsgCtr = GameObject.Find("MessageCenter").GetComponent<MessageCenterOPRST>();
        myAudioManager = GameObject.Find("AudioManager").GetComponent<AudioManager>();
        myVideoManager = GameObject.Find("VideoManager").GetComponent<VideoManager>();
        myTutorialManager = GameObject.Find("TutorialManager").GetComponent<TutorialManager>();

        var cm = FindObjectOfType<ChallengeManager>();
        cm.RobotLoaded += OnRobotLoaded;
        // If the robot loaded before this subscription, it is handled here at once; otherwise the
        // RobotLoaded event delivers it later.
        if (cm.currentRobot)
            OnRobotLoaded(cm.currentRobot.transform);

        Session.current.AchievementEarned += HandleAchievement;

        CheckMetaBadges();
        ((ILocalSession)Session.current).RecheckMetaAchievements();
        // Invoke looks up the method by name, so renaming DisplayInitialMessage would silently
        // stop the delayed greeting.
        Invoke("DisplayInitialMessage", 1.0f);
    }

    void OnDestroy()
    {
        // Removes the handler so the session's event no longer calls this destroyed component.
        Session.current.AchievementEarned -= HandleAchievement;
    }

    private void OnRobotLoaded(Transform robot)
    {
        // Exactly one of the vacuum and the gripper is active, depending on the selected robot
        // feature.
        robot.FindInChildren("Vacuum").gameObject.SetActive(OperationResetGlobalVars.CurrentRobotFeature == RobotSelection.RobotFeature.ROBOT_VACUUM);
        robot.FindInChildren("Gripper").gameObject.SetActive(OperationResetGlobalVars.CurrentRobotFeature == RobotSelection.RobotFeature.ROBOT_GRIPPER);
        gripper = robot.FindComponentInDescendents<HoldObject>();
        staticCamera.Target = robot;
    }

	public static bool CheckFuelCollected(int FuelIndex)
	{
		return Session.current.CheckAchievement(new AchievementRef("RVW-ORST-1-FUEL-" + FuelIndex));
	}

	public static void SetFuelCollected(int FuelIndex)
	{
		Session.current.SendAchievements(new AchievementRef("RVW-ORST-1-FUEL-" + FuelIndex));
		// The count is taken after the achievement is sent. For example, if fuels 1 and 3 are held
		// after the send, the board reads "...Delivered: 2".
		FindObjectOfType<MessageCenterOPRST>().BroadCastMessage_OPRST(MessageCenterOPRST.MessageID.MSG_FUEL_DELIVERED, GetFuelCollectedCount().ToString());
	}

	public static int GetFuelCollectedCount()
	{
        // Checks each index from 1 to FuelCount; a FuelCount of 0 gives an empty range and a count
        // of 0.
        return Enumerable.Range(1, FuelCount).Count(CheckFuelCollected);
	}

	public static bool CheckCrystalCollected(int CrystalIndex)
	{
        string s = Session.current.GetUserVariable("CrystalsCollected") ?? string.Empty;
		// Padding the index with spaces stops partial matches: in " 3 12 " the test finds " 12 "
		// but not " 1 ".
		return s.Contains(" " + CrystalIndex + " ");
	}

	public static void SetCrystalCollected(int CrystalIndex)
	{
		// A crystal already carried or already delivered is ignored, and no message is sent for
		// it.
		if(!CheckCrystalCollected(CrystalIndex) && !CheckCrystalDropped(CrystalIndex))
		{
            string collected = Session.current.GetUserVariable("CrystalsCollected");
            // An empty or null list starts with a leading space so every index is enclosed in
            // spaces, e.g. null → " 5 ", then " 5 7 ".
            Session.current.SetUserVariable("CrystalsCollected", (string.IsNullOrEmpty(collected) ? " " : collected) + CrystalIndex + " ");
			FindObjectOfType<MessageCenterOPRST>().BroadCastMessage_OPRST(MessageCenterOPRST.MessageID.MSG_PICKED_UP_CRYSTAL, string.Empty);
		}
	}

	public static int GetCrystalCollectedCount()
	{
        string crystals = Session.current.GetUserVariable("CrystalsCollected") ?? string.Empty;
	    // Counts crystals currently carried, not those delivered.
	    return crystals.Split(new[] {' '}, StringSplitOptions.RemoveEmptyEntries).Length;
	}

	public static bool CheckCrystalDropped(int CrystalIndex)
	{
		return Session.current.CheckAchievement(new AchievementRef("RVW-ORST-1-CRYSTAL-" + CrystalIndex));
	}

	/// <summary>
	/// Each carried index becomes a delivered-crystal achievement, the list is cleared, and the
	/// number just delivered is broadcast. With an empty list no achievement is sent and "0" is
	/// broadcast. int.Parse throws if an entry is not a number.
	/// </summary>
	public static void DropCrystals()
	{
        string crystals = Session.current.GetUserVariable("CrystalsCollected") ?? string.Empty;
        string[] iCrystals = crystals.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        foreach (var x in iCrystals)
            Session.current.SendAchievements(new AchievementRef("RVW-ORST-1-CRYSTAL-" + int.Parse(x)));
        Session.current.SetUserVariable("CrystalsCollected", string.Empty);
	    FindObjectOfType<MessageCenterOPRST>().BroadCastMessage_OPRST(MessageCenterOPRST.MessageID.MSG_CRYSTAL_DELIVERED, iCrystals.Length.ToString());
	}

	public static int GetCrystalDroppedCount()
	{
        return Enumerable.Range(1, CrystalCount).Count(CheckCrystalDropped);
	}

	public static void SetChargeCubeCollected(int Zone)
	{
		// A positive zone records the carried cube and announces the pickup; 0 or less clears the
		// variable without any message.
		if(Zone > 0)
		{
            Session.current.SetUserVariable("CubeCollected", Zone.ToString());
			FindObjectOfType<MessageCenterOPRST>().BroadCastMessage_OPRST(MessageCenterOPRST.MessageID.MSG_DELIVER_CHARGE, string.Empty);
		}
		else
            Session.current.SetUserVariable("CubeCollected", null);
	}

	public static bool CheckChargeCollected(int index)
	{
        // A cube counts as collected while it is carried, or once its zone is unlocked.
        if (Session.current.GetUserVariable("CubeCollected") == index.ToString())
			return true;

		return CheckZoneUnlocked(index);
	}

	public static int GetCarriedCharge()
	{
        var s = Session.current.GetUserVariable("CubeCollected");
		int n;
		if(int.TryParse(s, out n))
			return n;
		return 0;
	}
	
	static string GetSectorForZone(int zone)
	{
		// Zone numbers map to names out of numeric order: zone 2 is "SECTOR THREE" and zone 4 is
		// "SECTOR TWO". Any other zone gives an empty string, so the unlock message then ends
		// without a name.
		switch(zone)
		{
			case 1:
				return "SECTOR ONE";
			case 2:
				return "SECTOR THREE";
			case 3:
				return "CRYSTAL MOUNTAIN";
			case 4:
				return "SECTOR TWO";
			case 5:
				return "H99 BASE CAMP";
		}

		return string.Empty;
	}

	public static bool CheckZoneUnlocked(int ZoneIndex)
	{
		return Session.current.CheckAchievement(new AchievementRef("RVW-ORST-2-ZONE-" + ZoneIndex));
	}

	public static void UnlockZone(int Zone)
	{
		// The steps run in order: record the zone, send the zone achievement, then send the charge
		// achievement for the carried cube. The carried cube is read before
		// SetChargeCubeCollected(0) clears it. With no cube carried, the charge achievement sent
		// is "RVW-ORST-1-CHARGE-0". A zone of 0 or less does nothing.
		if(Zone > 0)
		{
            OperationResetGlobalVars._RecentlyUnlockedZone = Zone;
            Session.current.SendAchievements(new AchievementRef("RVW-ORST-2-ZONE-" + Zone));
            Session.current.SendAchievements(new AchievementRef("RVW-ORST-1-CHARGE-" + GetCarriedCharge()));
			SetChargeCubeCollected(0);
		}
		
	}

	public static int GetZoneUnlockedCount()
	{
        return Enumerable.Range(1, ZoneCount).Count(CheckZoneUnlocked);
	}
	
	

	/// <summary>
	/// Called for each achievement the session reports; a null achievement is ignored.
	/// </summary>
	void HandleAchievement(Achievement ach)
	{
        if (ach == null) return;

		switch(ach.slug)
		{
			case "RVW-ORST-2-CRYSTAL-1":
				myMsgCtr.BroadCastMessage_OPRST(MessageCenterOPRST.MessageID.MSG_CRYSTAL_WIZARD, string.Empty);
				break;
			case "RVW-ORST-2-FUEL-1":
				myMsgCtr.BroadCastMessage_OPRST(MessageCenterOPRST.MessageID.MSG_FUEL_BOSS, string.Empty);
				break;
			case "RVW-ORST-2-CHARGE-1":
				myMsgCtr.BroadCastMessage_OPRST(MessageCenterOPRST.MessageID.MSG_CHARGE_MASTER, string.Empty);
				break;
			// Mission complete announces the result, starts the rocket, hides the toolbar and
			// compass, and plays the launch sound.
			case "RVW-ORST-3-OPERATIONRESET-1":
				myMsgCtr.BroadCastMessage_OPRST(MessageCenterOPRST.MessageID.MSG_MISSION_COMPLETED, string.Empty);
				myRL.StartRocketLaunch();
				GameObject.Find("GUI").GetComponent<GameUI>().ShowToolBar = false;
				GameObject.Find("GUI").GetComponent<UICompass>().ShowCompass = false;
				myAudioManager.PlaySound(AudioManager.MessageID.PLAY_SOUND_ROCKETLAUNCH, false, 1.0f);
				break;
		}

		// Every zone badge blinks the dashboard and announces the sector name; zones 1 and 2 also
		// open their tutorial.
		if (ach.GetLevelTag() == "ZONE")
		{
			var n = ach.GetOrdinal();
			OperationResetGlobalVars._BlinkDashBoard = true;
			myMsgCtr.BroadCastMessage_OPRST(MessageCenterOPRST.MessageID.MSG_ZONE_UNLOCKED, GetSectorForZone(n));
			if(n == 1)
            {
				myTutorialManager.ShowTutorial("Tutorial-StartingPoint-Zone1-6");
            }
			if(n == 2)
            {
				myTutorialManager.ShowTutorial("Tutorial-StartingPoint-Zone2-4");
            }
		}

        // Re-checked after every achievement so meta badges follow any new progress.
        CheckMetaBadges();
    }

    void CheckMetaBadges ()
    {
        // Five or more delivered fuels send the fuel badge, which comes back through
        // HandleAchievement as "RVW-ORST-2-FUEL-1" and shows MSG_FUEL_BOSS.
        if (GetFuelCollectedCount() >= 5)
            Session.current.SendAchievements(new AchievementRef("RVW-ORST-2-FUEL-1"));
    }
	
	
	// ***************************************Voice Messages Methods******************************************

    public void DisplayChargeItemInstructions()
    {
        // The pickup sound plays on every call; the voice-over and video play only the first time
        // for this instance.
        myAudioManager.PlaySound(AudioManager.MessageID.PLAY_SOUND_CHARGECUBE, false, 1.0f);
        if (!chargeItemInstructionsShown) {
            chargeItemInstructionsShown = true;
            GetComponent<OPRSTVoiceOverControl>().Play(OPRSTVoiceOverControl.MessageID.VO_DELIVER_THE_CHARGE);
            myVideoManager.PlayVideo(VideoManager.MessageID.PLAY_VIDEO_CHARGEINSTRUCTION);
        }
    }

    public void DisplayFuelItemInstructions()
    {
        if (!fuelItemInstructionsShown) {
            fuelItemInstructionsShown = true;
            GetComponent<OPRSTVoiceOverControl>().Play(OPRSTVoiceOverControl.MessageID.VO_FUEL_ITEM);
        }
    }

    public void DisplayCrystalInstructions()
    {
        myAudioManager.PlaySound(AudioManager.MessageID.PLAY_SOUND_CRYSTAL, false, 1.0f);
        if (!crystalInstructionsShown) {
            crystalInstructionsShown = true;
            GetComponent<OPRSTVoiceOverControl>().Play(OPRSTVoiceOverControl.MessageID.VO_CRYSTAL);
        }
    }

    public void DisplayCongratsMessage()
    {
        // The flag makes this run once even though RocketLaunch calls it every frame while the
        // rocket is above height 200. After 5 seconds LoadMainMenu leaves to the menu.
        if (!congratsMessageShown) {
            congratsMessageShown = true;
            GameObject.Find("GUI").GetComponent<GameUI>().showCongratsMessage = true;
            Invoke("LoadMainMenu", 5.0f);
        }
    }
	
	void LoadMainMenu()
	{
		FindObjectOfType<ChallengeManager>().ExitToMenu();
	}

    public void DisplayInitialMessage()
    {
        if (!initialMessageShown) {
            initialMessageShown = true;
            GetComponent<OPRSTVoiceOverControl>().Play(OPRSTVoiceOverControl.MessageID.VO_INITIAL);
            myVideoManager.PlayVideo(VideoManager.MessageID.PLAY_VIDEO_INITMESSAGE);
        }
    }

    public void DisplayFuelPadMessage()
    {
        // Unlike the other Display methods this has no once-only flag, so it plays on every call.
        GetComponent<OPRSTVoiceOverControl>().Play(OPRSTVoiceOverControl.MessageID.VO_GOOD_JOB_FUEL);
    }


}
