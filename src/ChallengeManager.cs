using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Loads the robot of RobotInfo.current at the current start point, and restarts or leaves the
/// level.
/// </summary>
public class ChallengeManager : MonoBehaviour
{
	// Inactive robots in the scene, named as in RobotInfo.
	public GameObject[] robotTemplates;
	public GameObject currentRobot;

	public event Action<Transform> RobotLoaded;

	void Start()
	{
		GameObject template = robotTemplates.First(t => t.name == RobotInfo.current.name);
		Transform start = GameObject.Find(LevelInfo.currentStartingPoint.name).transform;
		currentRobot = (GameObject)Instantiate(template, start.position, start.rotation);
		currentRobot.name = template.name;
		currentRobot.SetActive(true);
		if (RobotLoaded != null)
			RobotLoaded(currentRobot.transform);
	}

	// Reloads the level, which starts at LevelInfo.currentStartingPoint.
	public void RestartChallenge()
	{
		LevelInfo.current.scene.Load();
	}

	public void ExitToMenu()
	{
		Application.LoadLevel("MainMenu");
	}
}
