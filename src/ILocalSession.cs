/// <summary>
/// A session that can be asked to recheck its meta achievements.
/// </summary>
public interface ILocalSession
{
	void RecheckMetaAchievements();
}
