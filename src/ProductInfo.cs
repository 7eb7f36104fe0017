using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// The product's data, read once from Resources/ProductInfo.xml.
/// </summary>
public class ProductInfo
{
	[XmlAttribute] public string version;
	[XmlAttribute] public string copyright;
	public PlatformInfo platform;
	[XmlElement("level")] public List<LevelInfo> levels;
	[XmlElement("robot")] public List<RobotInfo> robots;

	static ProductInfo _current;
	public static ProductInfo current
	{
		get
		{
			// The data is parsed on first access and cached. A missing resource makes
			// Resources.Load return null, so reading .text throws.
			if (_current == null)
			{
				using (StringReader reader = new StringReader(Resources.Load<TextAsset>("ProductInfo").text))
					_current = (ProductInfo)new XmlSerializer(typeof(ProductInfo)).Deserialize(reader);
			}
			return _current;
		}
	}
}
