/*
 * Each frame, shows the enabled texture when no achievement is named or the session holds it, and
 * the disabled texture otherwise.
 */
using UnityEngine;

public class StartingPoint : MonoBehaviour
{
	public string zoneAchievement;

    public Texture2D StartEnabled;
    public Texture2D StartDisabled;

	void Update ()
	{
		if(string.IsNullOrEmpty(zoneAchievement) || Session.current.CheckAchievement(new AchievementRef(zoneAchievement)))
			renderer.material.mainTexture = StartEnabled;
		else
			renderer.material.mainTexture = StartDisabled;
	}
}
