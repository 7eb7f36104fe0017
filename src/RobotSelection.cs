/// <summary>
/// Names the two robot features a player can pick: vacuum or gripper.
/// </summary>
public static class RobotSelection
{
	public enum RobotFeature { ROBOT_VACUUM, ROBOT_GRIPPER }
}
