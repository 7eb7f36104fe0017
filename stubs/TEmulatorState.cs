// Stand-in for the robot-programming emulator's run state.
public enum TEmulatorState { stopped, running, paused, programming }
