using System.Xml.Serialization;

/// <summary>
/// Names an achievement by its slug, e.g. RVW-ORST-1-FUEL-3; two refs with one slug are equal.
/// </summary>
public class AchievementRef
{
	[XmlAttribute] public string slug;

	// For XmlSerializer.
	public AchievementRef()
	{
	}

	public AchievementRef(string slug)
	{
		this.slug = slug;
	}

	public override bool Equals(object obj)
	{
		AchievementRef other = obj as AchievementRef;
		return other != null && other.slug == slug;
	}

	public override int GetHashCode()
	{
		return slug.GetHashCode();
	}
}
