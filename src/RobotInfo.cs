using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// A robot of ProductInfo and its camera offsets; current starts with no name until one is chosen.
/// </summary>
public class RobotInfo : NamedEntity
{
	public static RobotInfo current = new RobotInfo();

	public static List<RobotInfo> List { get { return ProductInfo.current.robots; } }

	public class CameraSettings
	{
		public Vector3 cameraoffset;
		public Vector3 lookoffset;
	}

	public class LevelSettings
	{
		public CameraSettings camera;
	}

	[XmlAttribute] public string name { get; set; }
	public LevelSettings levelsettings;
}
