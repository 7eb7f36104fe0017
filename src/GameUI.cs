/*
 * Draws the game's IMGUI overlay: a toolbar window with zone, crystal and fuel progress lights,
 * the robot tool switch and the buttons that open the message board or the map dashboard, plus
 * timed achievement, instant message, lift signal and congratulations displays. OnMessageRecieved
 * takes game messages and sets the flags and timers that OnGUI reads each pass to decide which
 * windows to draw. One Blinker coroutine, started in Start, flips a shared flag every half second,
 * and every flashing element reads it through GetBlinker so they all flash in step. Update closes
 * open panels on clicks outside them, and the camera methods store and restore an orbit view for
 * the lifts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(ChallengeManager))]
[RequireComponent(typeof(MouseOrbitImproved))]
[RequireComponent(typeof(SpringFollowCamera))]
public class GameUI : MonoBehaviour 
{
	
    public ChallengeManager challengemanager;
	public GUISkin skin;
	
	//Control Window
	public Rect ControlWindowRect;
	public GUIStyle windowStyle;
	public Rect ControlWindowAreaRect;
	public GUIStyle ToolButtonStyle;
	public GUIStyle BrowseButtonStyle;
	public GUIStyle MessengerWindowStyle;
	
	/// <summary>
	/// Set in the inspector; the fuel lights read the carried-fuel state from this reference, while
	/// ShallISwitchToSP reads gamelogicGO, which Start finds by name.
	/// </summary>
	public OperationResetGameLogic _OPRSTGameLogic;
	
	
	public Rect ChargeStatusRect;
	public GUIStyle ChargeStatusStyle;
	public Rect CrystalStatusRect;
	public GUIStyle CrystalStatusStyle;
	public Rect FuelDeliveredStatusRect;
	public GUIStyle FuelStatusStyle;
	public GUIStyle StatusBGStyle;
	
	//StatusToggleGroup
	public Rect ChargeStatusToggleGroupRect;
	public Rect CrystalStatusToggleGroupRect;
	public Rect FuelStatusToggleGroupRect;
	
	public Rect ButtonsRectContainer;
	public Rect ButtonsMESSAGESRect;
	public Rect ButtonsDASHBOARDRect;
	
	/*
	Messenger Window
	*/
	public Rect MessageWindowRect;
	public GUIStyle MessagewindowStyle;
	public Rect MessageWindowAreaRect;
	public string InstantMessage;
	/// <summary>
	/// While true, the achievements window also shows InstantMessage under any achievement picture.
	/// </summary>
	private bool blnShowInstantMessenger;
	
	
	
	/*
	Messenger Board Window
	*/
	
	public Rect MessageBoardWindowRect;
	public Rect MessageBoardWindowAreaRect;
	private bool blnShowMessengerBoard;
	public GUIStyle MessageBoardWiindowStyle;
	/// <summary>
	/// Shared by the message board's scroll view and OnMessageRecieved, which moves it toward the
	/// newest entries.
	/// </summary>
	private Vector2 scrollPosition;
	
	
	/*
	DashBoard Window
	*/
	
	public Rect DashBoardWindowRect;
	public Rect DashBoardWindowAreaRect;
	private bool blnShowDashBoard;
	
	/*
	ToolBar
	*/
	public bool ShowToolBar = true;
	
	/*
	Achievements Window
	*/
	
	public Rect AchievementsWindowRect;
	public Rect AchievementsWindowAreaRect;
	private bool blnShowAchievements;
	public List<Texture2D> Achievements;
	
	/// <summary>
	/// Index into Achievements; -1 means nothing is shown, and only 0, 1 and 2 are ever drawn.
	/// </summary>
	private int AchievementIndx = -1;
	
	/// <summary>
	/// Current alpha of the achievements fade; it only changes while fadeIn_Achieve is true.
	/// </summary>
	private float _alpha_Achieve = 0.0f;
	private bool fadeIn_Achieve = false;
	public float FadeInSpeed = 1.0f;
	
	public GUIStyle AchievementwindowStyle;
	
	public bool blnShowGripper = false;
	
	public GUIStyle VaccumButtonStyle;
	public GUIStyle GripperButtonStyle;
	
	public Rect GripperRect;
	public Rect VacuumRect;
	
	/*
	Map stuff
	*/
	
	public GUIStyle MapUI_BG;
	public GUIStyle MapUI_SP;
	public GUIStyle[] MapUI_Zones;
	public GUIStyle MapUI_ZoneDescription;
	public Rect MapUI_ZoneDescriptionRect;
	
	public Rect[] MapUI_Zone_Rects;
	
	
	public bool blnShowLiftSignal;
	public bool blnShowLiftGreenSignal;
	public bool blnShowLiftRedSignal;
	public Rect LiftSignalWindowRect;
	public GUIStyle LiftSignalWindowStyle;
	public GUIStyle LiftSignalButtonStyle;
	public Texture2D Lift_Green_texture;
	public Texture2D Lift_Red_texture;
	public Texture2D Lift_Red_texture_blink;
	
	private AudioManager myAudioManager;
	
	/*
	Debuging circuits
	*/
	public Rect DebugBottonRect;
	
	/*
	Congratulations Message
	*/
	
	public bool showCongratsMessage = false;
	public Rect CongratsMessageRect;
	public GUIStyle CongratsStyle;
	public GUIStyle NewStartLocMsgStyle;
	
	// Fuel barrel holding error resources.
	public Texture2D FuelBarrelHoldingError;
	public Rect FuelBarrelHoldingErrorRect; 
	
	private OperationResetGameLogic gamelogicGO;
	void Start()
	{
		// Both lookups go by object name, so objects named "AudioManager" and
		// "OperationResetGameLogic" must exist in the scene, or GetComponent is called on null and
		// throws.
		myAudioManager = GameObject.Find("AudioManager").GetComponent<AudioManager>();
		
		// Starts the half-second blink cycle that every flashing light and button relies on.
		StartCoroutine(Blinker());
		
		ShowToolBar = true;
		
		showCongratsMessage = false;
		gamelogicGO = GameObject.Find("OperationResetGameLogic").GetComponent<OperationResetGameLogic>();
	}
	
	void Update()
	{
		
		if(Input.GetMouseButtonDown(0))
		{
			if(blnShowDashBoard == true)
			{
				// The hit area is 50 pixels taller than the window, so a click just below it still
				// counts as inside and leaves the panel open; a click anywhere else closes it and
				// fades out the dashboard loop sound.
				if(MouseOver(new Rect(DashBoardWindowRect.x, DashBoardWindowRect.y, DashBoardWindowRect.width , DashBoardWindowRect.height + 50 )) == false)
				{
					myAudioManager.StopSoundWithFade();
					blnShowDashBoard = false;
				}
			}
			
			if(blnShowMessengerBoard == true)
			{
				if(MouseOver(new Rect(MessageBoardWindowRect.x, MessageBoardWindowRect.y, MessageBoardWindowRect.width , MessageBoardWindowRect.height + 50 )) == false)
				{
					blnShowMessengerBoard = false;
				}
			}
		}
	}
	
	void OnGUI()
	{
		GUI.skin = skin;
		
		// Drawn before the windows, so any window that overlaps it is painted on top.
		if (showCongratsMessage == true)
		{
		    GUI.Label(CongratsMessageRect, string.Empty, CongratsStyle);
		}
		
		// Hiding the toolbar also hides the message board and dashboard, even if their flags are
		// still set.
		if(ShowToolBar)
		{
			GUI.Window (101, ControlWindowRect, DrawControlWindow, string.Empty, windowStyle);
			
			if(blnShowMessengerBoard)
			{
			    GUI.Window(103, MessageBoardWindowRect, DrawMessengerBoardWindow, string.Empty , MessageBoardWiindowStyle);
			}
			
			if(blnShowDashBoard)
			{
			   GUI.Window(104, DashBoardWindowRect, DrawDashBoardWindow, string.Empty , MessagewindowStyle);
			}
		}
		
		if(blnShowAchievements)
		{
			if(fadeIn_Achieve)
			{
				
				// Each pass moves alpha part of the way to 1, so it rises fast at first and then
				// slows; once it passes 0.98 the fade stops and the alpha is left there.
				_alpha_Achieve = Mathf.Lerp(_alpha_Achieve, 1.0f, Time.deltaTime * FadeInSpeed);
				GUI.color = new Color(1.0f, 1.0f, 1.0f, _alpha_Achieve);

				if(_alpha_Achieve > 0.98f)
					fadeIn_Achieve = false;
			}
		   GUI.Window(106, AchievementsWindowRect, DrawAchievementsWindow, string.Empty , AchievementwindowStyle);
		}
		
		
		if(blnShowLiftSignal)
		{
			// The lift signal has a window id of its own, so it shows beside the achievements window.
			GUI.Window(107, LiftSignalWindowRect, DrawLiftSignaWindow, string.Empty , LiftSignalWindowStyle);
		}
		
		
		GUI.BringWindowToFront(999);
	}
	
	/// <summary>
	/// Assigns a texture to the shared LiftSignalButtonStyle and then draws it; if neither signal
	/// flag is set, the last texture assigned stays in place.
	/// </summary>
	void DrawLiftSignaWindow(int id)
	{
		if(blnShowLiftGreenSignal)
		{
			LiftSignalButtonStyle.normal.background = Lift_Green_texture;
		}
		else 
		{
			if(blnShowLiftRedSignal)
			{
				// While red, the texture swaps every half second with the blinker, giving a
				// one-second flash cycle.
				if(GetBlinker())
				{
					LiftSignalButtonStyle.normal.background = Lift_Red_texture;
				}
				else
				{
					LiftSignalButtonStyle.normal.background = Lift_Red_texture_blink;
				}
				
			}
		}
		
		GUILayout.Label(string.Empty, LiftSignalButtonStyle);
	}
	
	void EVENT_InstantMessage_Recieved(string Message)
	{
		StartCoroutine(ShowInstantMesenger(Message));
	}
	
	/// <summary>
	/// Reuses the achievements window to show text for two seconds; turning blnShowAchievements on
	/// is what makes the text appear at all.
	/// </summary>
	IEnumerator ShowInstantMesenger(string Message)
	{
		InstantMessage = Message;
		blnShowInstantMessenger = true;
		blnShowAchievements = true;
		
		yield return new WaitForSeconds(2);
		
		blnShowInstantMessenger = false;
		blnShowAchievements = false;
	}
	
	void EVENT_AchievementMessage_Recieved(int PicIndx)
	{
		StartCoroutine(ShowAchievementMesenger(PicIndx));
	}
	
	/// <summary>
	/// Shows one picture for four seconds, then resets the index to -1 so the window draws no
	/// picture.
	/// </summary>
	IEnumerator ShowAchievementMesenger(int PicIndx)
	{
		AchievementIndx = PicIndx;
		blnShowAchievements = true;
		
		yield return new WaitForSeconds(4);
		
		blnShowAchievements = false;
		AchievementIndx = -1;
	}
	
	/// <summary>
	/// Layout areas are nested: toolbar area, then button container, then one area for each status
	/// group and button, and each Begin has its End in the same order.
	/// </summary>
	void DrawControlWindow (int id) 
	{
		GUILayout.BeginArea(ControlWindowAreaRect);
			GUILayout.BeginHorizontal();
				
				GUILayout.BeginArea(ButtonsRectContainer);
				    GUILayout.BeginHorizontal();
						
						GUILayout.BeginArea(ButtonsMESSAGESRect);
				            if(GUILayout.Button("MESSAGES", skin.button))
				            {
				                blnShowDashBoard = false;
								blnShowMessengerBoard = !blnShowMessengerBoard;
				            }
				        GUILayout.EndArea();
						
						GUILayout.BeginHorizontal();
							GUILayout.BeginArea(ChargeStatusRect, StatusBGStyle);
								GUILayout.Box(string.Empty, ChargeStatusStyle);
								GUILayout.BeginArea(ChargeStatusToggleGroupRect);
									GUILayout.BeginHorizontal();
									
									// Lights the first nop zone toggles; the next one flashes only
									// while charged. Example: 5 zones, 2 unlocked and charged
									// gives on, on, flashing, off, off.
									int nop = OperationResetGameLogic.GetZoneUnlockedCount();
									for(int i = 0; i < OperationResetGameLogic.ZoneCount; ++i)
								    {
								    	bool Status = false;
								    	if(i < nop)
								    	{
								    		Status = true;
								    	}
								    	else if(i == nop && OperationResetGameLogic.IsCharged)
								    	{
								    		Status = GetBlinker();
								    	}
								    	GUILayout.Toggle(Status ,string.Empty, skin.toggle);
								    }
									
									GUILayout.EndHorizontal();
								GUILayout.EndArea();
							GUILayout.EndArea();
							
							
							GUILayout.BeginArea(CrystalStatusRect, StatusBGStyle);
								GUILayout.Box(string.Empty, CrystalStatusStyle);
								GUILayout.BeginArea(CrystalStatusToggleGroupRect);
									GUILayout.BeginHorizontal();
									
									// Dropped crystals come first and stay lit, then collected but
									// undropped crystals flash. Example: 5 crystals, 1 dropped, 2
									// collected gives on, flashing, flashing, off, off.
									int colcount = OperationResetGameLogic.GetCrystalCollectedCount();
									int dropcount = OperationResetGameLogic.GetCrystalDroppedCount();
									
									for(int i = 0; i < OperationResetGameLogic.CrystalCount; ++i)
								    {
								    	bool Status = false;
								    	if(i < dropcount) 
								    	{
								    		Status = true;
								    	}
								    	else if(i < dropcount + colcount)
								    	{
								    		Status = GetBlinker();
								    	}
								    	GUILayout.Toggle(Status ,string.Empty, skin.customStyles[1]);
								    }
									
									GUILayout.EndHorizontal();
								GUILayout.EndArea();
							GUILayout.EndArea();
							
							GUILayout.BeginArea(FuelDeliveredStatusRect, StatusBGStyle);
								GUILayout.Box(string.Empty, FuelStatusStyle);
								GUILayout.BeginArea(FuelStatusToggleGroupRect);
									GUILayout.BeginHorizontal();
									
									// Reuses nop for fuel: delivered barrels are lit, and the next
									// slot flashes while a barrel is being carried.
									nop = OperationResetGameLogic.GetFuelCollectedCount();
									
									for(int i = 0; i < OperationResetGameLogic.FuelCount - 3; ++i)
								    {
								    	bool Status = false;
								    	if(i < nop) 
								    	{
								    		Status = true;
								    	}
										else if(i == nop && _OPRSTGameLogic.IsCarryingFuel)
										{
											Status = GetBlinker();
										}
								    	GUILayout.Toggle(Status ,string.Empty, skin.customStyles[0]);
								    }
									
									GUILayout.EndHorizontal();
								GUILayout.EndArea();
							GUILayout.EndArea();
							
							
							
						GUILayout.EndHorizontal();	
						
						GUILayout.BeginArea(VacuumRect, StatusBGStyle);
						
						// When the toggle reports a change, the global feature is switched and the
						// matching child object on the current robot is activated while the other
						// is deactivated, so only one tool is active at a time.
						if(GUILayout2.DeltaToggle(OperationResetGlobalVars.CurrentRobotFeature == RobotSelection.RobotFeature.ROBOT_VACUUM,GUIContent.none,VaccumButtonStyle))
						{	
							OperationResetGlobalVars.CurrentRobotFeature = RobotSelection.RobotFeature.ROBOT_VACUUM;
							challengemanager.currentRobot.transform.FindInChildren("Vacuum").gameObject.SetActive(true);
							challengemanager.currentRobot.transform.FindInChildren("Gripper").gameObject.SetActive(false);
						}
                        GUILayout.EndArea();
						
						GUILayout.BeginArea(GripperRect, StatusBGStyle);
						if(GUILayout2.DeltaToggle(OperationResetGlobalVars.CurrentRobotFeature == RobotSelection.RobotFeature.ROBOT_GRIPPER,GUIContent.none, GripperButtonStyle))
						{	
							OperationResetGlobalVars.CurrentRobotFeature = RobotSelection.RobotFeature.ROBOT_GRIPPER;
							challengemanager.currentRobot.transform.FindInChildren("Vacuum").gameObject.SetActive(false);
							challengemanager.currentRobot.transform.FindInChildren("Gripper").gameObject.SetActive(true);
						}
						GUILayout.EndArea();
						
						GUILayout.BeginArea(ButtonsDASHBOARDRect);
				            // Uses the flashing custom style only when the dashboard is flagged to
				            // blink and the blinker is in its on phase; otherwise it uses the
				            // normal button style.
				            if(GUILayout.Button("DASHBOARD", OperationResetGlobalVars._BlinkDashBoard == true ? GetBlinker() == true ? skin.customStyles[2]: skin.button : skin.button))
				            {
				                blnShowMessengerBoard = false;
								blnShowDashBoard = !blnShowDashBoard;
								
								// Opening the dashboard while it blinks schedules the blink and
								// the recently unlocked zone marker to clear four seconds later.
								if(OperationResetGlobalVars._BlinkDashBoard == true && blnShowDashBoard == true)
								{
									StartCoroutine(ClearAfterSometime(4));
								}
								
								// With music on, opening starts the dashboard loop only if nothing
								// is already playing, and closing fades the sound out.
								if(OperationResetGlobalVars._Music)
								{
									if(blnShowDashBoard == true)
									{
										if(myAudioManager.isPlaying() == false)
										   myAudioManager.PlaySoundWithFade(AudioManager.MessageID.PLAY_SOUND_DASHBOARLOOP, true, 0.1f);
									}
									else
									{
										myAudioManager.StopSoundWithFade();
									}
								}
				            }
				        GUILayout.EndArea();
						
				    GUILayout.EndHorizontal();
				GUILayout.EndArea();
				
			GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}
	
	/// <summary>
	/// Resets the global marker of the newest zone and stops the dashboard button from blinking.
	/// </summary>
	IEnumerator ClearAfterSometime(float sec)
	{
		yield return new WaitForSeconds(sec);
		
		OperationResetGlobalVars._RecentlyUnlockedZone = -1;
		OperationResetGlobalVars._BlinkDashBoard = false;
	}
	
	
    void DrawMessengerBoardWindow(int id)
    {
    	GUILayout.BeginArea(MessageBoardWindowAreaRect);
		scrollPosition = GUILayout.BeginScrollView(scrollPosition);
                GUILayout.BeginVertical();
                    
					// The scroll view is closed before the vertical group it opened around.
					foreach(string MSG in OperationResetGlobalVars._MessageBoard)
                    {
                        GUILayout.Label(MSG, skin.label);
                    }
					
    	GUILayout.EndScrollView();
                GUILayout.EndVertical();
		GUILayout.EndArea();
    }
	
	void DrawMessageWindow(int id)
	{
		GUI.Label(MessageWindowAreaRect, InstantMessage, skin.label);
	}
	
	void DrawDashBoardWindow(int id)
	{
		// Draws the map inside a group, so zone rectangles and start point positions are relative
		// to DashBoardWindowAreaRect.
		GUI.BeginGroup(DashBoardWindowAreaRect, MapUI_BG);
		
		for(int q = 0; q < OperationResetGameLogic.ZoneCount; ++q)
		{
			// Zones are checked with 1-based numbers while MapUI_Zone_Rects and MapUI_Zones use
			// 0-based indices, so zone q + 1 is drawn with entry q.
			if(OperationResetGameLogic.CheckZoneUnlocked(q + 1) == true)
			{
				// The zone unlocked most recently alternates between the new start location style
				// and its own zone style while the dashboard blinks.
				if(OperationResetGlobalVars._BlinkDashBoard && GetBlinker() && OperationResetGlobalVars._RecentlyUnlockedZone == q + 1)
				{
					GUI.Label(MapUI_Zone_Rects[q], GUIContent.none, NewStartLocMsgStyle);
				}
				else
				{
					GUI.Label(MapUI_Zone_Rects[q], GUIContent.none, MapUI_Zones[q]);
				}
			}
		}
		
		foreach(LevelInfo.StartingPoint SP in LevelInfo.current.startpoints)
		{
			// A start point is shown if it has no requirement or the current session already holds
			// that achievement.
			if(SP.requirement == null || Session.current.CheckAchievement(SP.requirement))
			{
				// The button takes its size from MapUI_SP's fixed width and height and is centred
				// on the schematic feature location found by the start point's name.
				if(GUI.Button(new Rect() { height = MapUI_SP.fixedHeight, width = MapUI_SP.fixedWidth, center = (Vector2)LevelInfo.current.schematic.features.Lookup(SP.name).location}, GUIContent.none, MapUI_SP))
				{
					// While fuel is carried, the click shows the holding error and the loop stops,
					// so start points after this one are not drawn on that pass.
					if(ShallISwitchToSP() == false)
						break;
					
					// The chosen start point is stored before the restart, so the restarted
					// challenge can read it.
					LevelInfo.currentStartingPoint = SP;
					challengemanager.RestartChallenge();
				}
			}
		}
		
		// Displaying the fuel barrel holding error.
		if (showHoldingBarrelPopup)
		{
			GUI.DrawTexture(FuelBarrelHoldingErrorRect, FuelBarrelHoldingError);
		}
		
		GUI.EndGroup();
	}
	
	void DrawBadgesWindow(int id)
	{
		GUILayout.BeginArea(MessageBoardWindowAreaRect);
		
		GUILayout.EndArea();
	}
	
	void DrawAchievementsWindow(int id)
	{
		GUILayout.BeginArea(AchievementsWindowAreaRect);
		
		GUILayout.BeginVertical();
			// Only indices 0, 1 and 2 draw a picture; -1 and any other value draw none.
			if(AchievementIndx == 0) 
			{
				GUILayout.Label(Achievements[AchievementIndx]);
			}
			if(AchievementIndx == 1)
			{
				GUILayout.Label(Achievements[AchievementIndx]);
			}
			if(AchievementIndx == 2)
			{
				GUILayout.Label(Achievements[AchievementIndx]);
			}
		GUILayout.EndVertical();
		
		if(blnShowInstantMessenger)
		{
			GUILayout.Label(InstantMessage, MessagewindowStyle);
		}
		
		GUILayout.EndArea();
	}
	
	/// <summary>
	/// Maps message types to displays: individual messages become instant text, and zone unlock,
	/// crystal pickup and fuel pickup show achievement pictures 0, 1 and 2, with a sound for zone
	/// unlock.
	/// </summary>
	public void OnMessageRecieved(MessageCenterOPRST.MessagePacket Packet)
	{
	   if(Packet.MessageType == MessageCenterOPRST.MessageID.MSG_INDIVIDUAL_MSG)
	   {
	   	   EVENT_InstantMessage_Recieved(Packet.Content);
	   }
	   
	   if(Packet.MessageType == MessageCenterOPRST.MessageID.MSG_ZONE_UNLOCKED)
	   {
		   myAudioManager.PlaySound(AudioManager.MessageID.PLAY_SOUND_CHARGECUBE, false, 1.0f);
	   	   EVENT_AchievementMessage_Recieved(0);
	   }
	   
	   if(Packet.MessageType == MessageCenterOPRST.MessageID.MSG_PICKED_UP_FUEL)
	   {
	   	   EVENT_AchievementMessage_Recieved(2);
	   }
	   if(Packet.MessageType == MessageCenterOPRST.MessageID.MSG_PICKED_UP_CRYSTAL)
	   {
		   EVENT_AchievementMessage_Recieved(1);
	   }
	   
	   if(Packet.MessageType == MessageCenterOPRST.MessageID.MSG_LIFT_GREEN)
	   {
		   // A green message is ignored while green already shows, so repeated greens do not stack
		   // extra hide timers.
		   if(blnShowLiftGreenSignal == false)
		   {
			   blnShowLiftSignal = true;
			   blnShowLiftGreenSignal = true;
			   blnShowLiftRedSignal = false;
			   
			   
			   // Green shows for three seconds, then ShowGreenForSomeTime hides the signal.
			   Invoke("ShowGreenForSomeTime", 3);
		   }
	   }
	   if(Packet.MessageType == MessageCenterOPRST.MessageID.MSG_LIFT_RED)
	   {
		   // Red cancels any pending green hide and replaces green; it stays until a later green
		   // message takes its place.
		   if(IsInvoking("ShowGreenForSomeTime"))
		   {
			   CancelInvoke("ShowGreenForSomeTime");
		   }
		   
		   blnShowLiftSignal = true;
		   blnShowLiftRedSignal = true;
		   blnShowLiftGreenSignal = false;
	   }
	   
	   // Runs for every message type and sets the scroll offset to 25 pixels per board entry, for
	   // example 8 messages give y = 200.
	   scrollPosition = new Vector2(0, OperationResetGlobalVars._MessageBoard.Count * 25);
    }
	
	void ShowGreenForSomeTime()
	{
		blnShowLiftSignal = false;
		blnShowLiftGreenSignal = false;
	}
	
	
	/// <summary>
	/// Shared phase read by every flashing element.
	/// </summary>
	bool GetBlinker()
	{
		return blnBlinker;
	}
	
	bool blnBlinker = false;
	bool blnBlinkerRunning = true;
	void ToggleBlinker(bool turnOn)
	{
		blnBlinkerRunning = turnOn;
		StartCoroutine(Blinker());
	}
	
	/// <summary>
	/// Loops while blnBlinkerRunning is true, spending half a second on and half a second off.
	/// </summary>
	IEnumerator Blinker()
	{
		while(blnBlinkerRunning)
		{
			blnBlinker = true;
		    yield return new WaitForSeconds(0.5f);
		    blnBlinker = false;
			yield return new WaitForSeconds(0.5f);
		}
	}
	
	/// <summary>
	/// Refuses to switch start point while a fuel barrel is carried, and shows the holding error
	/// instead.
	/// </summary>
	private bool ShallISwitchToSP()
	{
		if(gamelogicGO.IsCarryingFuel)
		{
			ShowHoldingBarrelPopup ();
			return false;
		}
		
		return true;
	}
	
	internal void ShowHoldingBarrelPopup()
	{
		showHoldingBarrelPopup = true;
		// Cancelling first means a repeated call restarts the full five seconds rather than being
		// cut short by an earlier hide.
		CancelInvoke("HideHoldingBarrelPopup");
		Invoke("HideHoldingBarrelPopup",5.0f);
	}
	
	internal void HideHoldingBarrelPopup()
	{
		showHoldingBarrelPopup = false;
	}

	private bool showHoldingBarrelPopup = false;
	
	public bool MouseOver(Rect WindowRect)
	{
		Vector2 MousePos = Input.mousePosition;
		
		// Input.mousePosition counts y up from the bottom of the screen, while GUI rectangles
		// count down from the top, so y is flipped. Example: screen height 600, mouse y 100 gives
		// GUI y 500.
		MousePos.y = Screen.height - Input.mousePosition.y;

		return WindowRect.Contains(MousePos);
	}
	
	/*
	Camera Switching
	*/
	public SwitchCamera cameraManager;
		
	/// <summary>
	/// Orbit settings and camera in use before the first lift view; Did_U_Use_Me marks that they
	/// hold a saved view.
	/// </summary>
	private float customView_Lift_Prev_distance, customView_Lift_Prev_x, customView_Lift_Prev_y;
	private SwitchCamera.eCamera Prev_CameraView;
	private bool Did_U_Use_Me = false;
	
	
	public void CustomCameraView_Lift(int LiftNumber)
	{
		MouseOrbitImproved MOI = cameraManager.GetComponent<MouseOrbitImproved>();
		
		// Only the first call saves the view, so calling again for another lift leaves the saved
		// view untouched and a revert goes back to the view from before any lift.
		if(Did_U_Use_Me == false)
		{
			Prev_CameraView = cameraManager.currentCamera;
			customView_Lift_Prev_distance = MOI.distance;
			customView_Lift_Prev_x = MOI.x;
			customView_Lift_Prev_y = MOI.y;
			
			Did_U_Use_Me = true;
		}
		
		MOI.distance = 0.85f;
		// Lift 1 gets one fixed orbit angle; any other number gets the second.
		MOI.x = (LiftNumber == 1) ? -107.162f : -210.0f;
		
		MOI.y = 25.252f;
		
		cameraManager.currentCamera = SwitchCamera.eCamera.CustomView;
	}
	
	/// <summary>
	/// Does nothing unless a lift view was saved, and clears the mark after restoring the camera,
	/// distance and angles so the next lift call saves again.
	/// </summary>
	public void CustomCameraView_Lift_RevertBack() 
	{
		if(Did_U_Use_Me == true)
		{
			MouseOrbitImproved MOI = cameraManager.GetComponent<MouseOrbitImproved>();
			cameraManager.currentCamera = Prev_CameraView;
			
			MOI.distance = customView_Lift_Prev_distance;
			MOI.x = customView_Lift_Prev_x;
			MOI.y = customView_Lift_Prev_y;
			
			Did_U_Use_Me = false;
		}
	}
}
