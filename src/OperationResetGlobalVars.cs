/*
 * Process-wide settings and state that scripts share through static fields. Music, fog, tutorial
 * and intro video start on, dashboard blinking off, and the message board empty.
 */
using System.Collections.Generic;

public static class OperationResetGlobalVars
{
	public static bool _Music = true;
	public static bool _FOG = true;
	public static bool _ShowTutorial = true;
	public static bool _ShowIntroVideo = true;
	public static bool _BlinkDashBoard;
	// -1 when no zone was recently unlocked.
	public static int _RecentlyUnlockedZone = -1;
	public static List<string> _MessageBoard = new List<string>();
	public static RobotSelection.RobotFeature CurrentRobotFeature = RobotSelection.RobotFeature.ROBOT_VACUUM;
}
