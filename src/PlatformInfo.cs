/*
 * Holds an XML-mapped platform id, and current reads it from the loaded product data.
 */
using System.Xml.Serialization;

public class PlatformInfo
{
	[XmlAttribute] public string id;

	public static PlatformInfo current { get { return ProductInfo.current.platform; } }
}
