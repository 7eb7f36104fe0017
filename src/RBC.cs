/*
 * On the first Awake in the process, reads the command-line arguments to choose a robot, the level
 * and an optional start point. With a start point it installs a guest session, sends the level's
 * achievements and loads the level scene directly. The static flag keeps this to once per run,
 * even if the object is created again. Without a start point, the robot and level choices are only
 * set here and no scene is loaded.
 */
using System;
using UnityEngine;


public class RBC : MonoBehaviour
{
    public string[] debugString;

    public static bool bRBCAlreadyRun = false;


    void Awake()
    {
        if(!bRBCAlreadyRun)
        {
            bRBCAlreadyRun = true;
            parseRBCData();
        }
    }

    void parseRBCData()
    {
        bool databaseSkipRequested = false;
        string startPoint = null;

        foreach (var arg in Environment.GetCommandLineArgs()) 
        {
			// Matching ignores case, and a later argument of the same kind overrides an earlier
			// one, e.g. "zone11 zone21" ends at "StartingPoint-Zone2-1".
			switch(arg.ToLower())
			{
				case "mammalbot":
					RobotInfo.current = RobotInfo.List.Lookup("Mammal Bot");
					break;
				case "buggybot":
					RobotInfo.current = RobotInfo.List.Lookup("Buggy Bot");
					break;
				case "operationreset":
					LevelInfo.current = ProductInfo.current.levels.Lookup("Operation Reset");
					break;
				case "zone10":
					startPoint = "StartingPoint-Zone1-0";
					break;
				case "zone11":
					startPoint = "StartingPoint-Zone1-1";
					break;
				case "zone12":
					startPoint = "StartingPoint-Zone1-2";
					break;
				case "zone13":
					startPoint = "StartingPoint-Zone1-3";
					break;
				case "zone14":
					startPoint = "StartingPoint-Zone1-4";
					break;
				case "zone15":
					startPoint = "StartingPoint-Zone1-5";
					break;
				case "zone21":
					startPoint = "StartingPoint-Zone2-1";
					break;
				case "zone22":
					startPoint = "StartingPoint-Zone2-2";
					break;
				case "zone23":
					startPoint = "StartingPoint-Zone2-3";
					break;
				case "zone31":
					startPoint = "StartingPoint-Zone3-1";
					break;
				case "zone41":
					startPoint = "StartingPoint-Zone4-1";
					break;
				case "zone42":
					startPoint = "StartingPoint-Zone4-2";
					break;
				case "zone43":
					startPoint = "StartingPoint-Zone4-3";
					break;
				case "zone51":
					startPoint = "StartingPoint-Zone5-1";
					break;
				case "zone52":
					startPoint = "StartingPoint-Zone5-2";
					break;
			}
		}
		
        // The level falls back to Operation Reset first, as a start point is looked up in it.
        if (LevelInfo.current == null)
            LevelInfo.current = ProductInfo.current.levels.Lookup("Operation Reset");

        if (startPoint != null)
        {
            // A start point replaces the current session with a guest session and sends it the
            // level's achievement list before the scene loads.
            Session.current = new GuestSession();
            LevelInfo.currentStartingPoint = LevelInfo.current.startpoints.Lookup(startPoint);
            Session.current.SendAchievements(LevelInfo.current.achievements);
            databaseSkipRequested = true;
        }

        // Falls back to Mammal Bot when no switch chose one.
        if (RobotInfo.current.name == null)
            RobotInfo.current = RobotInfo.List.Lookup("Mammal Bot");

        // The scene is loaded here only when a start point was given.
        if (databaseSkipRequested && RobotInfo.current.name != null)
            LevelInfo.current.scene.Load();
    }


}
