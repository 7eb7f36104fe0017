using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Linq;

public class MainGUI : MonoBehaviour {

    public GUISkin skin;
    public GUIStyle BtnStyle, BtnStyle3, BtnStyle4, BtnStyle5;

    public LoginGUI loginGUI;

    //Achievmnets
    public Rect AchievementsWindowRect;
    public GUIStyle AchievementwindowStyle;
    /// <summary>
    /// This is also cleared by any mouse-down that no control consumes, so clicking empty space
    /// closes the badges window.
    /// </summary>
    bool blnShowAchievements=false;
    public GUIStyle BadgeStyle;
    public GUIStyle DiamondStyle;
    /// <summary>
    /// LoadAchievements fills this only when BADGES is pressed, so the window shows the list as it
    /// was at that moment.
    /// </summary>
    List<Achievement> _AchievementsToShow = new List<Achievement>();

    /// <summary>
    /// OnGUI copies this to loginGUI.enabled on every pass, so the login window's visibility
    /// follows this flag.
    /// </summary>
    public bool blnShowLoginWindow=true;

    public Rect MainMenuAreaRect = new Rect(585, 360f, 69.7f, 13.91f); 

    //Robot Selection
    public GameObject RobotPreview;
    public Rect RobotSelectionWindowRect;
    bool blnShowRobotSelection = false;
	public GUIStyle robotButtonStyle;

    //Story
    public Rect StoryWindowRect, StoryWindowVideoRect;
    bool blnShowStory = false, blnShowStoryVideo=false;
    public GUIStyle VideoStyle;
    /// <summary>
    /// Its audio track is played through IntroAS, and the video window starts and stops the picture
    /// and the sound together.
    /// </summary>
    public MovieTexture MovieToShow;
    AudioSource IntroAS;
    public GUIStyle CloseButton;

    //Options
    public Rect OptionsWindowRect, ConfirmDeleteWindowRect;
    bool blnShowOptions = false, blnShowConfirmDelete=false;
    public GUIStyle LabelStyleDialog,optionToggleStyle,lblStyle4Options;
    /// <summary>
    /// Whether the quality selection grid is expanded below its toggle.
    /// </summary>
    bool showQualitySettings;

    //Credits
    bool blnShowCredits = false;
    public Rect CreditsWindowRect;
    public GUIStyle CreditsTextureStyle;
    public GUIStyle CreditsCloseButton;
    public Rect CreditsCloseButtonRect;

    public Rect VersionRect;
    public GUIStyle VersionStyle;

    private bool bShowUpdateButton;
    /// <summary>
    /// Makes sure the version query is sent at most once per lifetime of this component.
    /// </summary>
    private bool bVersionCheckAlreadyRun;
    private string downloadURL = string.Empty;
    private string updateVersion = string.Empty;
		
    public GUIStyle updateTextStyle;      // style associated with the NEW VERSION AVAILABLE Label
    public GUIStyle updateButtonStyle;    // style associated with the "DOWNLOAD NOW" button 

    public Rect PDFButtonRect;
    public GUIStyle PDFButtonStyle;

    public Rect copywriteRect;
    public GUIStyle copywriteStyle;


    /// <summary>
    /// This is the parent folder of Application.dataPath, and LaunchPDF resolves document paths
    /// under it.
    /// </summary>
    string BASE_DIR;

	void Start () {
		
		bShowUpdateButton = false;
		bVersionCheckAlreadyRun = false;

        BASE_DIR = new DirectoryInfo(Application.dataPath).Parent.ToString();

        IntroAS = GetComponent<AudioSource>();
        // This binds the movie's soundtrack to this object's AudioSource, because the movie
        // texture itself is drawn without sound.
        IntroAS.clip = MovieToShow.audioClip;
    }

    // Graphics Qualit names
    static readonly string[] qualityNames = { "LOW (FASTER)", "MEDIUM", "HIGH (SLOWER)" };

    /// <summary>
    /// Unity calls this several times per frame, once for layout, once for repaint and once per
    /// input event. A flag changed by a button in one pass shapes what the next pass draws.
    /// </summary>
    void OnGUI()
    {
        GUI.skin = skin;

        #region version label
		
		GUI.Label (VersionRect, ProductInfo.current.version, VersionStyle);

		#endregion

		#region check for newer version on CS2N

		{
			// Update the version string when you're running on CS2N
			if ((Session.current is CS2N) &&
                (bVersionCheckAlreadyRun == false) &&
			    Session.current.IsOnline())
	        {
				// The flag is set before the request goes out, so passes that run while the reply
				// is pending send no more requests. If the callback never arrives, nothing sends
				// the query again.
				bVersionCheckAlreadyRun = true;
				((CS2N)Session.current).ListVersions(downloads => {

					// Only the first entry in the returned list is read and compared.
					this.updateVersion = downloads[0].version;

					// string.CompareTo compares text, not numbers, e.g. "1.10" sorts before "1.9".
					// The button therefore appears only when the first entry's version sorts after
					// the running one.
					if(downloads[0].version.CompareTo(ProductInfo.current.version) > 0){
						((CS2N)Session.current).GetDownloadUrl(downloads[0], (string url) => {
							// The URL is stored before the flag is raised, so the button never
							// shows without a URL set by this callback.
							this.downloadURL = url;
							this.bShowUpdateButton = true;
						});
					}

				});
			}

			if(bShowUpdateButton)
			{
				GUILayout.BeginArea(new Rect(10, 10, 300, 200));
				GUILayout.Label("NEW VERSION: " + this.updateVersion + " AVAILABLE!", this.updateTextStyle);
				if (GUILayout.Button(new GUIContent("DOWNLOAD NOW", ""), updateButtonStyle))
				{
					// If no URL was supplied, it falls back to a fixed activities page.
					if(downloadURL == string.Empty)
					{
						downloadURL = "http://www.cs2n.org/activities/robot-virtual-worlds";
					}
					
					Application.OpenURL(downloadURL);
				}
				GUILayout.EndArea();
			}
		}
		#endregion
        // else group into rest of code
        #region draw Credits window
        if (blnShowCredits)
        {
            // Credits take priority: while they are open, neither the menu nor the video is drawn.
            DrawCreditsWindow();
        }
        #endregion
        else if (blnShowStoryVideo) // if the button to show the video is clicked
        {
            DrawStoryVideoWindow();
        }
        else // if we don't want to show the video / pdf doccument, show what is below
        {
            #region Drawing the Main menu lists and their buttons
            GUILayout.BeginArea(MainMenuAreaRect);
            // When online, the label reads LOG OUT and clicking replaces the session with a
            // NullSession. When offline, clicking toggles the login window.
            if (GUILayout.Button(Session.current.IsOnline() ? "LOG OUT" : "LOGIN", BtnStyle))
            {
                if (Session.current.IsOnline())
                {
                    Session.current = new NullSession();
                }
                else
                {
                    blnShowLoginWindow = !blnShowLoginWindow;
                }

                //close other windows
                blnShowRobotSelection = false;
                blnShowAchievements = false;
                blnShowStory = false;
                blnShowStoryVideo = false;
                blnShowOptions = false;
            }
            if (GUILayout.Button("PLAY", BtnStyle))
            {
                if (!Session.current.IsOnline())
                {
                    // An offline player who presses PLAY gets a GuestSession, so later code always
                    // has an online session.
                    Session.current = new GuestSession();
                    blnShowLoginWindow = false;
                }

                //close other windows
                blnShowRobotSelection = false;
                blnShowAchievements = false;
                blnShowStory = false;
                blnShowStoryVideo = false;
                blnShowOptions = false;

                // Shared state is reset before the scene loads, so the level starts from the first
                // starting point with an empty message board.
                resetGlobals();

                Session.current.GetAchievements();

                //if intro video has not been seen
                if (!Session.current.CheckAchievement(new AchievementRef("RVW-ORST-2-INTRO-1")) &&
					OperationResetGlobalVars._ShowIntroVideo)
                {
                    Application.LoadLevel("IntroVideo");
                }
                else
                {
                    Application.LoadLevel("OperationResetRedux-Latest");
                }
            }
			if (GUILayout.Button("ROBOT", BtnStyle))
            {
                blnShowLoginWindow = false;
                blnShowRobotSelection = !blnShowRobotSelection; //toggle

                //close other windows
                blnShowStory = false;
                blnShowStoryVideo = false;
                blnShowAchievements = false;
                blnShowOptions = false;
            }
            if (GUILayout.Button("MEDIA", BtnStyle))
            {
                blnShowLoginWindow = false;
                blnShowStory = !blnShowStory;

                //close other windows
                blnShowRobotSelection = false;
                blnShowAchievements = false;
                blnShowOptions = false;
            }

            // Offline, the BADGES button is still drawn but greyed out and cannot be clicked.
            GUI.enabled = Session.current.IsOnline();
            GUI.color = GUI.enabled
                ? Color.white
                : new Color(0.35f, 0.45f, 0.6f, 2f);
            // Because of the short-circuit, the button is not drawn at all when showBadges is
            // false.
            if (CS2N.showBadges && GUILayout.Button("BADGES", BtnStyle))
            {
                LoadAchievements();
                blnShowLoginWindow = false;
                blnShowAchievements = !blnShowAchievements;

                //close other windows
                blnShowStory = false;
                blnShowStoryVideo = false;
                blnShowRobotSelection = false;
                blnShowOptions = false;
            }
            // Colour and enabled state are restored so that controls drawn after this are
            // unaffected.
            GUI.color = Color.white;
            GUI.enabled = true;

            if (GUILayout.Button("OPTIONS", BtnStyle))
            {
                blnShowOptions = !blnShowOptions;
                blnShowLoginWindow = false;

                //close other windows
                blnShowRobotSelection = false;
                blnShowAchievements = false;
                blnShowStory = false;
                blnShowStoryVideo = false;
            }

            GUILayout.EndArea();
            #endregion

            #region display window/launch other scripts to display info
            if (blnShowRobotSelection)
            {
                DrawRobotSelectionWindow();
            }
            // The 3D robot preview object is shown only while the robot window is open, and this
            // is set on every pass.
            RobotPreview.SetActive(blnShowRobotSelection);
            if (blnShowAchievements && CS2N.showBadges)
            {
                DrawAchievmentsWindow();
            }

            if (blnShowStory)
            {
                DrawStoryWindow();
            }

            if (blnShowOptions)
            {
                DrawOptionsWindow();
            }

            // This is checked apart from the options window, so the confirmation stays up even if
            // options is closed.
            if (blnShowConfirmDelete)
            {
                DrawConfirmDeleteWindow();
            }
            #endregion
        }
        #region code to show the hide the login window/other windows when needed
        this.loginGUI.enabled = blnShowLoginWindow;

        // Controls drawn earlier in this pass call Use() on a mouse-down over them, which changes
        // the event type. This branch therefore sees only clicks that landed outside every
        // control.
        if (Event.current.type == EventType.MouseDown)
        {
            this.blnShowAchievements = false;
            if (this.blnShowStoryVideo)
            {
                CloseVideoWindow();
            }
        }
        #endregion

        //copyright notice display
        GUILayout.BeginArea(this.copywriteRect);
        GUILayout.Label(ProductInfo.current.copyright, this.copywriteStyle);
        GUILayout.EndArea();
    }

    Vector2 achievementsScroll = Vector2.zero;
    void LoadAchievements()
    {
        // It keeps only passed achievements and drops any whose name contains "Charge Delivery" or
        // whose level tag is INTRO.
        this._AchievementsToShow = Session.current.GetAchievements().Where(ach =>
		                                      ach.passed
											  && !ach.name.Contains("Charge Delivery") //remove Charge Delveries
                                              && ach.GetLevelTag() != "INTRO" //remove Intro
                                             ).ToList();
    }

    #region window draw methods
    public void DrawAchievmentsWindow()
    {
        GUILayout.BeginArea(AchievementsWindowRect, AchievementwindowStyle);

        this.achievementsScroll = GUILayout.BeginScrollView(this.achievementsScroll);

        GUILayout.BeginHorizontal();
        // Badges are laid out five per row, with a diamond between neighbours on the same row. For
        // seven badges, row one holds badges 0 to 4 with diamonds after 0 to 3, and row two holds
        // 5 and 6 with a diamond after 5 only.
        for (int i = 0; i < this._AchievementsToShow.Count; i++)
        {
            GUILayout.Label( new GUIContent(this._AchievementsToShow[i].name, this._AchievementsToShow[i].icon.GetImage()),this.BadgeStyle);

            if (i % 5 == 4)
            {
                GUILayout.EndHorizontal();
                GUILayout.BeginHorizontal();
            }
            else if (i < this._AchievementsToShow.Count - 1)
            {
                GUILayout.Label("",DiamondStyle);
            }
        }
        GUILayout.EndHorizontal();

        GUILayout.EndScrollView();

        // This uses absolute GUI placement, so PDFButtonRect is measured from the top-left of the
        // achievements area.
        if (GUI.Button(this.PDFButtonRect, "CREATE PDF", this.PDFButtonStyle))
        {
            //generate pdf
            GetComponent<PDFGeneration>().GeneratePDF();
        }

        GUILayout.EndArea();
    }
    public void DrawCreditsWindow()
    {
        GUI.Label(CreditsWindowRect, GUIContent.none, CreditsTextureStyle);

        if (GUILayout.Button("", CreditsCloseButton))
        {
            //close the flash animation/video/credits
            blnShowCredits = false;
        }
    }
    public void DrawStoryWindow()
    {
        GUILayout.BeginArea(StoryWindowRect,AchievementwindowStyle);            
        
        if (GUILayout.Button("VIDEO", BtnStyle4))
        {
            // The movie and its separate audio track are started together. CloseVideoWindow stops
            // both.
            blnShowStoryVideo = true;//show story video window
            MovieToShow.Play();
            IntroAS.Play();
        }
        if (GUILayout.Button("MAP", BtnStyle4))
        {
            LaunchPDF("map.pdf");
        }
        if (GUILayout.Button("ROBOTICS TODAY", BtnStyle4))
        {
            LaunchPDF("RoboticsToday_OR.pdf");//launches pdf
        }
        if (GUILayout.Button("ROBOT VIRTUAL WORLDS", BtnStyle4))
        {
            Application.OpenURL("http://www.product-home.example/");       
        }
        GUILayout.EndArea(); 
    }
    public void DrawRobotSelectionWindow()
    {
        GUILayout.BeginArea(RobotSelectionWindowRect);

        GUILayout.BeginHorizontal();
        // Each robot gets a toggle that is on only for the current robot. Clicking the current
        // robot's toggle returns false and changes nothing, so one robot always stays selected.
        foreach (RobotInfo robot in RobotInfo.List)
        {
            if (GUILayout.Toggle(RobotInfo.current == robot, robot.name.ToUpper(), robotButtonStyle))
            {
                RobotInfo.current = robot;
            }
        }
        GUILayout.EndHorizontal();

        // An empty vertical group with flexible space draws the window style as a background panel
        // below the robot toggles.
        GUILayout.BeginVertical(AchievementwindowStyle);
        GUILayout.FlexibleSpace();
        GUILayout.EndVertical();
        GUILayout.EndArea();
    }
    public void DrawOptionsWindow()
    {
        GUILayout.BeginArea(OptionsWindowRect);
        GUILayout.BeginVertical(AchievementwindowStyle);

        // These toggles write straight into static settings, so each change takes effect as soon
        // as it is clicked.
        Options.enableSound= GUILayout.Toggle(Options.enableSound, "SOUND", optionToggleStyle);
        OperationResetGlobalVars._Music= GUILayout.Toggle(OperationResetGlobalVars._Music,"MUSIC",optionToggleStyle);
        OperationResetGlobalVars._FOG= GUILayout.Toggle(OperationResetGlobalVars._FOG,"FOG",optionToggleStyle);
        OperationResetGlobalVars._ShowTutorial= GUILayout.Toggle(OperationResetGlobalVars._ShowTutorial,"TUTORIALS",optionToggleStyle);
        OperationResetGlobalVars._ShowIntroVideo= GUILayout.Toggle(OperationResetGlobalVars._ShowIntroVideo, "INTRO VIDEO", optionToggleStyle);

        if (GUILayout.Button("CLEAR USERS", BtnStyle4))
        {
            this.blnShowConfirmDelete = true;
        }

        if (GUILayout.Button("CREDITS", BtnStyle4))
        {
            blnShowCredits = true;
        }
        #region quality settings
        GUILayout.Label("GRAPHICS QUALITY:",lblStyle4Options);
        // The assignment inside the condition stores the toggle's new state and tests it. The
        // toggle's caption is the current quality name, so graphicsQualityLevel must stay between
        // 0 and 2.
        if (this.showQualitySettings = GUILayout.Toggle(this.showQualitySettings, qualityNames[Options.graphicsQualityLevel], BtnStyle4))
        {
            // The selection grid returns the index of the chosen entry, which indexes qualityNames
            // directly.
            Options.graphicsQualityLevel = GUILayout.SelectionGrid(Options.graphicsQualityLevel, qualityNames, 1, this.BtnStyle5);
        }
        #endregion
        GUILayout.EndVertical();
        GUILayout.EndArea();
    }
    public void DrawStoryVideoWindow()
    {
        GUILayout.BeginArea(StoryWindowVideoRect);
        
        if (GUILayout.Button(string.Empty, CloseButton))//close button
        {
            CloseVideoWindow();
        }
        
        GUILayout.Label(MovieToShow, VideoStyle);

        GUILayout.EndArea();
    }
    public void DrawConfirmDeleteWindow()
    {
        GUILayout.BeginArea(ConfirmDeleteWindowRect, AchievementwindowStyle);

        GUILayout.Label("Clear all Badge Data \n for Local Users?", LabelStyleDialog);

        GUILayout.BeginHorizontal();
        // Only YES clears the local users. NO and CANCEL both just close the dialog.
        if (GUILayout.Button("YES", BtnStyle3))
        {
            LocalSession.ClearUsers();
            this.blnShowConfirmDelete = false;
        }
        if (GUILayout.Button("NO", BtnStyle3))
        {
            this.blnShowConfirmDelete = false;
        }
        if (GUILayout.Button("CANCEL", BtnStyle3))
        {
            this.blnShowConfirmDelete = false;
        }
        GUILayout.EndHorizontal();

        GUILayout.EndArea();
    }
    #endregion

    #region video window methods
    /// <summary>
    /// Both the picture and the sound must be stopped, because they play on separate objects.
    /// </summary>
    public void CloseVideoWindow()
    {
        blnShowStoryVideo = false;
        MovieToShow.Stop();
        IntroAS.Stop();
    }
    #endregion
    
    #region launch pdf
    void LaunchPDF(string pdf_name)
    {
        // For example, "map.pdf" resolves to BASE_DIR/OperationResetDocs/map.pdf, which OpenURL
        // hands to the system's default viewer.
        Application.OpenURL(Path.Combine(BASE_DIR, "OperationResetDocs", pdf_name));
    }
    #endregion

    private void resetGlobals()
    {
        // First() throws if the current level has no starting points.
        LevelInfo.currentStartingPoint = LevelInfo.current.startpoints.First();
        OperationResetGlobalVars._MessageBoard.Clear();
        OperationResetGlobalVars._BlinkDashBoard = false; //force bool to stop blinking
        // -1 means no zone was recently unlocked.
        OperationResetGlobalVars._RecentlyUnlockedZone = -1;
    }
}
