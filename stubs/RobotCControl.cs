// Stand-in for the robot-programming emulator's control: its state (the host sets it) and the pause the game asks for.
public static class RobotCControl
{
	public static TEmulatorState state = TEmulatorState.stopped;

	public static void PauseProgram()
	{
		if (state == TEmulatorState.running)
			state = TEmulatorState.paused;
	}
}
