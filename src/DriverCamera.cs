/*
 * Once in Awake, moves and turns the camera to the red or blue marker transform matching
 * LevelInfo.TeamColor; an unassigned marker or any other color leaves it where it is.
 */
using UnityEngine;

public class DriverCamera : MonoBehaviour
{
	public Transform redPosition;
	public Transform bluePosition;

	void Awake()
	{
		switch (LevelInfo.TeamColor)
		{
			case AllianceColor.Red:
				if (redPosition)
				{
					transform.position = redPosition.position;
					transform.rotation = redPosition.rotation;
				}
				break;
			case AllianceColor.Blue:
				if (bluePosition)
				{
					transform.position = bluePosition.position;
					transform.rotation = bluePosition.rotation;
				}
				break;
		}
	}
}
