using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// A level of ProductInfo: its scene, start points, dashboard map and achievements.
/// </summary>
public class LevelInfo : NamedEntity
{
	public static LevelInfo current;
	public static StartingPoint currentStartingPoint;
	public static AllianceColor TeamColor;

	public class StartingPoint : NamedEntity
	{
		[XmlAttribute] public string name { get; set; }
		// Null for a start point open from the beginning.
		public AchievementRef requirement;
	}

	public class Feature : NamedEntity
	{
		[XmlAttribute] public string name { get; set; }
		// The point on the dashboard map.
		public Vector3 location;
	}

	public class Schematic
	{
		[XmlElement("feature")] public List<Feature> features;
	}

	public class Scene
	{
		[XmlAttribute] public string name;

		public void Load()
		{
			Application.LoadLevel(name);
		}
	}

	[XmlAttribute] public string name { get; set; }
	public Scene scene;
	[XmlElement("startpoint")] public List<StartingPoint> startpoints;
	public Schematic schematic;
	[XmlElement("achievement")] public Achievement[] achievements;
}
