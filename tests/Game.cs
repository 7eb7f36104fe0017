using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in is one static world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the player does (main menu loaded, first frame run), with its own data folder
/// and the game's globals as a fresh start leaves them. Commands are the player's typed commands.
/// </summary>
public abstract class Game : IDisposable
{
	protected readonly string dataFolder = Path.Combine(Path.GetTempPath(), "or-tests-" + Guid.NewGuid().ToString("N"));

	protected Game()
	{
		EngineHost.Reset();
		EngineHost.PersistentDataPath = dataFolder;
		Session.current = new NullSession();
		RBC.bRBCAlreadyRun = false;
		RobotInfo.current = new RobotInfo();
		LevelInfo.current = null;
		LevelInfo.TeamColor = AllianceColor.Red;
		OperationResetGlobalVars._Music = OperationResetGlobalVars._FOG = OperationResetGlobalVars._ShowTutorial = OperationResetGlobalVars._ShowIntroVideo = true;
		OperationResetGlobalVars._BlinkDashBoard = false;
		OperationResetGlobalVars._RecentlyUnlockedZone = -1;
		OperationResetGlobalVars._MessageBoard.Clear();
		OperationResetGlobalVars.CurrentRobotFeature = RobotSelection.RobotFeature.ROBOT_VACUUM;
		Options.enableSound = true;
		RobotCControl.state = TEmulatorState.stopped;
		Program.Start();
	}

	public void Dispose()
	{
		EngineHost.Reset();
		if (Directory.Exists(dataFolder)) Directory.Delete(dataFolder, true);
	}

	// Typed commands, one a line, as the player takes them.
	protected static void Do(params string[] commands)
	{
		foreach (var c in commands) Program.Execute(c);
	}

	protected static bool Shows(string text) { return EngineHost.Screen.Any(l => l.Contains(text)); }
	protected static bool Logged(string text) { return EngineHost.Log.Any(l => l.Contains(text)); }
	protected static void Give(params string[] slugs)
	{
		Session.current.SendAchievements(slugs.Select(s => new AchievementRef(s)).ToArray());
	}

	protected static bool Passed(string slug) { return Session.current.CheckAchievement(new AchievementRef(slug)); }
	protected static GameObject Robot { get { return Object.FindObjectOfType<ChallengeManager>().currentRobot; } }

	// PLAY as a guest with the intro already seen: the level, its robot and a frame of it.
	protected static void PlayLevel()
	{
		OperationResetGlobalVars._ShowIntroVideo = false;
		Do("click PLAY", "frames 2");
	}
}
