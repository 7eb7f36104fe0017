using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// An achievement of a level. The slug reads RVW-ORST-&lt;level&gt;-&lt;tag&gt;-&lt;ordinal&gt;; a meta
/// achievement lists the slugs it requires.
/// </summary>
public class Achievement : AchievementRef
{
	public enum Level { Motivation = 1, Progress = 2 }

	public class Icon
	{
		public string path;

		// Blank when the art is missing.
		public Texture GetImage()
		{
			return Resources.Load<Texture2D>(path) ?? new Texture2D(64, 64);
		}
	}

	[XmlAttribute] public string name;
	// Null but for a meta achievement.
	[XmlAttribute] public string[] requires;
	[XmlIgnore] public bool passed;

	public Icon icon { get { return new Icon { path = "Badges/" + slug }; } }

	public string GetLevelTag()
	{
		return slug.Split('-')[3];
	}

	public Level GetLevel()
	{
		return (Level)int.Parse(slug.Split('-')[2]);
	}

	public int GetOrdinal()
	{
		return int.Parse(slug.Split('-')[4]);
	}

	public Achievement Copy(bool passed)
	{
		Achievement copy = (Achievement)MemberwiseClone();
		copy.passed = passed;
		return copy;
	}
}
