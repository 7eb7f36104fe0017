using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Runs the game on the engine stand-in: loads the main menu, then takes one command a line from
/// standard input until its end or "quit" (the commands are listed in the README).
/// </summary>
public static class Program
{
	static int logShown;

	public static void Main()
	{
		Start();
		Print(EngineHost.Screen);
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
			Execute(line);
	}

	// Loads the main menu and runs its first frames: with a start point switch, the level is up after the second.
	public static void Start()
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		EngineHost.Echo = false; // the log is printed by the "log" command
		Scenes.Register();
		EngineHost.LoadScene("MainMenu");
		EngineHost.Frames(2);
	}

	// One typed command.
	public static void Execute(string line)
	{
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		try { Run(words[0], words.Skip(1).ToList()); }
		catch (Exception e) { Console.WriteLine("error: " + e.Message); }
	}

	static void Print(IEnumerable<string> lines)
	{
		foreach (var l in lines) Console.WriteLine(l);
	}

	// A trailing "#N" picks the nth matching control.
	static int Nth(List<string> args)
	{
		int n = 0;
		if (args.Count > 0 && args[^1].StartsWith("#") && int.TryParse(args[^1].Substring(1), out n))
			args.RemoveAt(args.Count - 1);
		return n;
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static GameObject Robot()
	{
		var brain = GameObject.Find("BrainCube");
		var robot = brain ? brain.GetComponent<ChallengeManager>().currentRobot : null;
		if (!robot) throw new InvalidOperationException("no robot in this scene");
		return robot;
	}

	static void Run(string command, List<string> args)
	{
		switch (command)
		{
			case "frames": EngineHost.Frames(int.Parse(args[0])); break;
			case "seconds": EngineHost.Seconds(F(args[0])); break;
			case "screen": Print(EngineHost.Screen); return;
			case "log":
				Print(EngineHost.Log.Skip(logShown));
				logShown = EngineHost.Log.Count;
				return;
			case "click":
			{
				int n = Nth(args);
				EngineHost.Click(args.Count > 0 ? string.Join(" ", args) : null, n);
				EngineHost.Frames(1);
				break;
			}
			case "type":
			{
				int n = args.Count > 1 && args[0].StartsWith("#") ? int.Parse(args[0].Substring(1)) : 0;
				if (args.Count > 1 && args[0].StartsWith("#")) args.RemoveAt(0);
				EngineHost.Type(string.Join(" ", args), n);
				EngineHost.Frames(1);
				break;
			}
			case "key":
				EngineHost.Press((KeyCode)Enum.Parse(typeof(KeyCode), args[0], true));
				EngineHost.Frames(1);
				break;
			case "point":
			{
				int n = Nth(args);
				EngineHost.Point(args.Count > 0 ? string.Join(" ", args) : null, n);
				EngineHost.Frames(1);
				break;
			}
			case "mouse": EngineHost.SetMouse(F(args[0]), F(args[1])); break;
			case "button": EngineHost.SetButton(int.Parse(args[0]), args[1] == "down"); break;
			case "axis": EngineHost.SetAxis(string.Join(" ", args.Take(args.Count - 1)), F(args[^1])); break;
			case "place":
			{
				var robot = Robot();
				Vector3 at;
				float x;
				if (args.Count == 3 && float.TryParse(args[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x))
					at = new Vector3(F(args[0]), F(args[1]), F(args[2]));
				else
				{
					var target = GameObject.Find(string.Join(" ", args));
					if (!target) throw new ArgumentException("no object " + string.Join(" ", args));
					at = target.transform.position;
				}
				robot.transform.position = at;
				robot.rigidbody.velocity = Vector3.zero;
				break;
			}
			case "tool":
			{
				// What a robot program would do: run or stop the motor of the active tool.
				var robot = Robot().transform;
				var tool = robot.FindInChildren("Vacuum").gameObject.activeSelf ? robot.FindInChildren("Vacuum") : robot.FindInChildren("Gripper");
				tool.GetComponent<AnimationJoint>().speed = args[0] == "on" ? 100 : 0;
				Console.WriteLine(tool.name + " " + args[0]);
				return;
			}
			case "program":
				RobotCControl.state = args[0] == "on" ? TEmulatorState.programming : TEmulatorState.stopped;
				break;
			case "pose":
			{
				var robot = Robot().transform;
				Console.WriteLine(robot.name + " at " + V(robot.position) + " rotation " + V(robot.eulerAngles) + " in " + EngineHost.LoadedScene);
				return;
			}
			default: Console.WriteLine("unknown command: " + command); return;
		}
		Console.WriteLine("ok, scene " + EngineHost.LoadedScene);
	}

	static string V(Vector3 v) { return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", v.x, v.y, v.z); }
}
