// Stand-in for the Unity engine (not the engine itself): application, time, screen, input and the log.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Data"); } }
		public static string persistentDataPath { get { Directory.CreateDirectory(EngineHost.PersistentDataPath); return EngineHost.PersistentDataPath; } }
		public static void LoadLevel(string name) { EngineHost.pendingScene = name; }
		public static void OpenURL(string url)
		{
			// Records and logs the URL instead of opening it, which Unity does.
			EngineHost.OpenedUrls.Add(url);
			Debug.Log("OpenURL: " + url);
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static int frameCount { get; internal set; }
	}

	public static class Screen
	{
		/// <summary>
		/// The screen size is fixed at 1024 by 768 here, while Unity reports the real window size.
		/// </summary>
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
	}

	public static class Input
	{
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static readonly bool[] buttons = new bool[3], buttonsDown = new bool[3];
		internal static KeyCode keyDown;
		public static Vector3 mousePosition { get; internal set; }
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0; }
		public static bool GetMouseButton(int button) { return buttons[button]; }
		public static bool GetMouseButtonDown(int button) { return buttonsDown[button]; }
		public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && keyDown == key; }
	}

	public static class Debug
	{
		public static void Log(object message) { EngineHost.Write(Convert.ToString(message)); }
		public static void LogWarning(object message) { EngineHost.Write("Warning: " + message); }
		public static void LogError(object message) { EngineHost.Write("Error: " + message); }
		public static void LogException(Exception exception) { EngineHost.Write("Exception: " + exception); }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
	}
}
