/*
 * Drives the main menu through Do commands and checks Session.current, the shared globals, drawn
 * screen lines, played media, opened URLs and the loaded scene. Two tests instead start the built
 * player as a separate dotnet process and read what it prints. Signing in keeps a user's badges in
 * a file under the persistent data folder, which later tests read back after Program.Start.
 * WithDownloads swaps CS2N.downloadsList for a temporary list and restores it in a finally block,
 * even when a test fails.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The main menu and the intro, then the rules they rest on.</summary>
public class MenuTests : Game
{
	static MainGUI Menu { get { return Object.FindObjectOfType<MainGUI>(); } }
	/// <summary>
	/// For user ann this is Users/ann.txt under the persistent data folder.
	/// </summary>
	static string UserFile(string user) { return Path.Combine(Application.persistentDataPath, "Users", user + ".txt"); }

	static void SignIn(string user)
	{
		// Fills the first text field with the user name and the second with the password pw, then
		// logs in.
		Do("type #0 " + user, "type #1 pw", "click LOGIN");
	}

	// The built player in a process of its own, with switches on its command line.
	string RunPlayer(string switches, string input)
	{
		var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "player.dll") + " " + switches)
		{ RedirectStandardInput = true, RedirectStandardOutput = true };
		// Points the child player's persistent data at the test's dataFolder, so files it writes
		// land where the test looks.
		info.Environment["PERSISTENT_DATA_PATH"] = dataFolder;
		using (var p = Process.Start(info))
		{
			p.StandardInput.Write(input);
			// Closing input marks the end of the commands. Output is read to the end before
			// WaitForExit, so a full pipe cannot stall the child.
			p.StandardInput.Close();
			string output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			return output;
		}
	}

	// Points the version check at a downloads list of one version for the test's body.
	static void WithDownloads(string version, Action body)
	{
		string saved = CS2N.downloadsList, file = Path.GetTempFileName();
		// The list is one line: the version, a space, then the download URL.
		File.WriteAllText(file, version + " http://example.test/or-" + version + ".zip\n");
		CS2N.downloadsList = file;
		try { body(); }
		finally { CS2N.downloadsList = saved; File.Delete(file); }
	}

	[Fact]
	public void VersionAndCopyrightDrawn()
	{
		Assert.Contains("label \"" + ProductInfo.current.version + "\" (VersionStyle)", EngineHost.Screen);
		Assert.True(Shows("label \"" + ProductInfo.current.copyright + "\""));
	}

	[Fact]
	public void SignInRefusesEmptyFieldsThenSignsInAndOut()
	{
		// The user name is checked before the password, and no session starts until both are
		// filled.
		Do("click LOGIN");
		Assert.True(Shows("Please enter your user name."));
		Do("type #0 ann", "click LOGIN");
		Assert.True(Shows("Please enter your password."));
		Assert.IsType<NullSession>(Session.current);
		Do("type #1 pw", "click LOGIN");
		Assert.IsType<CS2N>(Session.current);
		Assert.True(Shows("button \"LOG OUT\""));
		Assert.False(Shows("USER NAME"));
		Do("click LOG OUT");
		Assert.IsType<NullSession>(Session.current);
		Assert.True(Shows("button \"LOGIN\""));
	}

	[Fact]
	public void PlaySignedOutStartsGuestResetsGlobalsAndShowsIntro()
	{
		// Stale values are seeded so that PLAY's reset can be seen; -1 is the reset value of the
		// recently unlocked zone.
		OperationResetGlobalVars._MessageBoard.Add("old");
		OperationResetGlobalVars._BlinkDashBoard = true;
		OperationResetGlobalVars._RecentlyUnlockedZone = 3;
		Do("click PLAY");
		Assert.IsType<GuestSession>(Session.current);
		Assert.Empty(OperationResetGlobalVars._MessageBoard);
		Assert.False(OperationResetGlobalVars._BlinkDashBoard);
		Assert.Equal(-1, OperationResetGlobalVars._RecentlyUnlockedZone);
		Assert.Equal("StartingPoint-Zone1-0", LevelInfo.currentStartingPoint.name);
		Assert.Equal("IntroVideo", EngineHost.LoadedScene);
	}

	[Fact]
	public void RobotPickedIsTheOneTheLevelLoads()
	{
		Do("click ROBOT");
		Assert.True(Shows("toggle \"MAMMAL BOT\" (robotButtonStyle) on"));
		Do("click BUGGY BOT");
		Assert.Equal("Buggy Bot", RobotInfo.current.name);
		Assert.True(Shows("toggle \"BUGGY BOT\" (robotButtonStyle) on"));
		PlayLevel();
		Assert.Equal("Buggy Bot", Robot.name);
	}

	[Fact]
	public void MediaPlaysAndStopsVideoOpensPdfsAndWeb()
	{
		var sound = Menu.GetComponent<AudioSource>();
		Do("click MEDIA", "click VIDEO");
		Assert.Contains("movie Story", EngineHost.Played);
		Assert.Contains("sound Story", EngineHost.Played);
		Assert.True(Menu.MovieToShow.isPlaying && sound.isPlaying);
		// A click with no target stops both the movie and its sound.
		Do("click");
		Assert.False(Menu.MovieToShow.isPlaying || sound.isPlaying);
		Do("click VIDEO", "click CloseButton");
		Assert.False(Menu.MovieToShow.isPlaying || sound.isPlaying);
		Do("click MAP", "click ROBOTICS TODAY", "click ROBOT VIRTUAL WORLDS");
		// URLs are recorded in click order: two local PDFs, which must exist, then a web page.
		Assert.Equal(3, EngineHost.OpenedUrls.Count);
		Assert.EndsWith("map.pdf", EngineHost.OpenedUrls[0]);
		Assert.EndsWith("RoboticsToday_OR.pdf", EngineHost.OpenedUrls[1]);
		Assert.True(File.Exists(EngineHost.OpenedUrls[0]) && File.Exists(EngineHost.OpenedUrls[1]));
		Assert.StartsWith("http", EngineHost.OpenedUrls[2]);
	}

	[Fact]
	public void BadgesOnlySignedInAndCreatePdfWritesIt()
	{
		Do("click BADGES");
		Assert.True(Shows("button \"BADGES\" (BtnStyle) disabled"));
		Assert.False(Shows("CREATE PDF"));
		SignIn("ann");
		Give("RVW-ORST-1-FUEL-1", "RVW-ORST-2-ZONE-1");
		Do("click BADGES");
		Assert.True(Shows("label \"Fuel Barrel 1\"") && Shows("label \"Sector One\""));
		Do("click CREATE PDF");
		string pdf = Path.Combine(dataFolder, "Badges.pdf");
		// The PDF is written to the test's data folder and then opened through OpenURL.
		Assert.StartsWith("%PDF", File.ReadAllText(pdf));
		Assert.Contains(pdf, EngineHost.OpenedUrls);
	}

	[Fact]
	public void OptionsTogglesQualityCreditsAndIntroOffPlaysLevel()
	{
		// Each click turns one of these options off.
		Do("click OPTIONS", "click SOUND", "click MUSIC", "click FOG", "click TUTORIALS", "click INTRO VIDEO");
		Assert.False(Options.enableSound || OperationResetGlobalVars._Music || OperationResetGlobalVars._FOG
			|| OperationResetGlobalVars._ShowTutorial || OperationResetGlobalVars._ShowIntroVideo);
		Do("click SOUND");
		Assert.True(Options.enableSound);
		// Quality is global, so the finally block sets it back to 2 even if an assert fails.
		try
		{
			Do("click HIGH (SLOWER)", "click MEDIUM");
			Assert.Equal(1, Options.graphicsQualityLevel);
			Assert.True(Shows("toggle \"MEDIUM\" (BtnStyle4)"));
		}
		finally { Options.graphicsQualityLevel = 2; }
		Do("click CREDITS");
		Assert.True(Shows("CreditsCloseButton") && !Shows("PLAY"));
		Do("click CreditsCloseButton");
		Assert.False(Shows("CreditsCloseButton"));
		Do("click PLAY", "frames 1");
		Assert.Equal("OperationResetRedux-Latest", EngineHost.LoadedScene);
	}

	[Fact]
	public void NewerListedVersionOffersDownload()
	{
		// 1.2.0 must be newer than the running version for the offer to appear, and DOWNLOAD NOW
		// opens the URL from the list line.
		WithDownloads("1.2.0", () =>
		{
			SignIn("ann");
			Do("frames 1");
			Assert.True(Shows("NEW VERSION: 1.2.0 AVAILABLE!"));
			Do("click DOWNLOAD NOW");
			Assert.Contains("http://example.test/or-1.2.0.zip", EngineHost.OpenedUrls);
		});
	}

	[Fact]
	public void StartPointSwitchLoadsLevelThereWithAllBadges()
	{
		// The switches pick start point zone21 and the Buggy Bot, and stdin asks for the screen,
		// the pose, then quit. The test expects every badge passed, so no fuel or crystal toggle
		// is off.
		string o = RunPlayer("operationreset zone21 buggybot", "screen\npose\nquit\n");
		Assert.Contains("Buggy Bot at (118, 0.5, -20) rotation (0, 0, 0) in OperationResetRedux-Latest", o);
		Assert.Contains("(fuelToggle) on", o);
		Assert.DoesNotContain("(fuelToggle) off", o);
		Assert.DoesNotContain("(crystalToggle) off", o);
	}

	[Theory]
	[InlineData("seconds 2.5")]
	[InlineData("click Skip")]
	[InlineData("key Space")]
	public void IntroEndsOrIsSkippedIntoLevelWithBadge(string end)
	{
		// Each case leaves the intro a different way: waiting it out, the Skip button or Space.
		// Any of them passes the intro badge and loads the level.
		Do("click PLAY", "frames 1");
		Assert.Contains("movie Intro", EngineHost.Played);
		Assert.Contains("sound Intro", EngineHost.Played);
		Assert.False(Passed("RVW-ORST-2-INTRO-1"));
		Do(end, "frames 1");
		Assert.True(Passed("RVW-ORST-2-INTRO-1"));
		Assert.Equal("OperationResetRedux-Latest", EngineHost.LoadedScene);
	}

	[Fact]
	public void BadgesPersistForSignedInUserAndPassedIntroPlaysLevel()
	{
		SignIn("ann");
		Do("click PLAY", "frames 1", "key Space", "frames 1");
		Assert.True(File.Exists(UserFile("ann")));
		// A NullSession and Program.Start act as a restart. After signing in again, the intro
		// badge is read back from the file and PLAY skips the intro.
		Session.current = new NullSession();
		Program.Start();
		SignIn("ann");
		Assert.True(Passed("RVW-ORST-2-INTRO-1"));
		Do("click PLAY");
		Assert.Equal("OperationResetRedux-Latest", EngineHost.LoadedScene);
		Assert.IsType<CS2N>(Session.current);
	}

	[Fact]
	public void ClearUsersDeletesOnYesKeepsOnNoAndCancel()
	{
		SignIn("ann");
		Give("RVW-ORST-1-FUEL-1");
		// Only YES deletes the user files; NO and CANCEL close the dialog and keep them.
		Do("click LOG OUT", "click OPTIONS", "click CLEAR USERS");
		Assert.True(Shows("YES"));
		Do("click NO");
		Assert.False(Shows("YES"));
		Do("click CLEAR USERS", "click CANCEL");
		Assert.True(File.Exists(UserFile("ann")));
		Do("click CLEAR USERS", "click YES");
		Assert.False(File.Exists(UserFile("ann")));
		Do("click LOGIN");
		SignIn("ann");
		Assert.False(Passed("RVW-ORST-1-FUEL-1"));
	}

	[Fact]
	public void BadgeListSkipsChargeDeliveriesIntroAndUnpassedFiveARow()
	{
		SignIn("ann");
		Give("RVW-ORST-1-CHARGE-1", "RVW-ORST-2-INTRO-1", "RVW-ORST-1-FUEL-1", "RVW-ORST-1-FUEL-2", "RVW-ORST-1-CRYSTAL-1",
			"RVW-ORST-1-BOOSTPAD-1", "RVW-ORST-1-LIFT-1", "RVW-ORST-2-ZONE-1");
		Do("click BADGES");
		var badges = EngineHost.Screen.Where(l => l.Contains("(BadgeStyle)")).ToList();
		// Of the eight badges given, the charge delivery and the intro are left out, leaving six.
		// Fuel Barrel 3, never passed, is not listed either.
		Assert.Equal(6, badges.Count);
		Assert.DoesNotContain(badges, l => l.Contains("Charge Delivery") || l.Contains("Mission Briefing") || l.Contains("Fuel Barrel 3"));
		Assert.Equal(4, EngineHost.Screen.Count(l => l.Contains("(DiamondStyle)")));
	}

	[Fact]
	public void VersionCheckSameOrOlderShowNothing()
	{
		// Neither the same version nor an older one offers anything. Each round restarts the menu
		// and logs out, so the next sign-in starts fresh.
		foreach (var listed in new[] { ProductInfo.current.version, "0.9.0" })
			WithDownloads(listed, () =>
			{
				Program.Start();
				SignIn("ann");
				Do("frames 1");
				Assert.False(Shows("NEW VERSION"));
				Do("click LOG OUT");
			});
	}

	[Fact]
	public void WrongZoneSwitchStaysAtMenu()
	{
		// An unknown start point keeps the player on the menu and prints an error about the
		// missing robot.
		string o = RunPlayer("zone99 buggybot", "pose\nquit\n");
		Assert.Contains("button \"PLAY\" (BtnStyle)", o);
		Assert.Contains("error: no robot in this scene", o);
	}
}
