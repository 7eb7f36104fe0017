using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The player's session: user variables and the achievements passed, which are kept as the user
/// variables "passed " + slug. Subclasses decide where the values are kept.
/// </summary>
public abstract class Session
{
	public static Session current = new NullSession();

	public event Action<Achievement> AchievementEarned;

	protected Dictionary<string, string> data = new Dictionary<string, string>();

	public abstract bool IsOnline();

	// Called after every change of data.
	protected abstract void Save();

	public string GetUserVariable(string name)
	{
		string value;
		data.TryGetValue(name, out value);
		return value;
	}

	public void SetUserVariable(string name, string value)
	{
		if (value == null)
			data.Remove(name);
		else
			data[name] = value;
		Save();
	}

	public Achievement[] GetAchievements()
	{
		return LevelInfo.current.achievements.Select(a => a.Copy(CheckAchievement(a))).ToArray();
	}

	public bool CheckAchievement(AchievementRef achievement)
	{
		return GetUserVariable("passed " + achievement.slug) != null;
	}

	/// <summary>
	/// Earns each achievement not yet passed, then every meta achievement whose requirements are
	/// all passed; metas are listed after the ones they require.
	/// </summary>
	public void SendAchievements(params AchievementRef[] achievements)
	{
		foreach (AchievementRef a in achievements)
			Earn(a);
		foreach (Achievement meta in LevelInfo.current.achievements)
			if (meta.requires != null && meta.requires.All(slug => CheckAchievement(new AchievementRef(slug))))
				Earn(meta);
	}

	void Earn(AchievementRef achievement)
	{
		if (CheckAchievement(achievement))
			return;
		SetUserVariable("passed " + achievement.slug, "True");
		Achievement earned = LevelInfo.current.achievements.FirstOrDefault(achievement.Equals);
		if (earned != null && AchievementEarned != null)
			AchievementEarned(earned.Copy(true));
	}
}
