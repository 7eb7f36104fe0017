/*
 * Loads tutorial definitions from an XML text resource and turns each tutorial's content entries
 * into Unity assets. VirtualWorldTutorials.current calls Load on first access and caches the
 * resulting array. Load deserializes a Tutorial array, where each Tutorial holds a Contents list
 * of Content items. TutorialContent.GetTheData adds the shared content path in front of its
 * FileName and loads the asset as the type named in FileType.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

using System.Xml;
using System.Xml.Serialization;
using System;

[System.Serializable]
public class TutorialContent
{
    [XmlAttribute]        public string FileName;
    [XmlAttribute]        public string FileType;
    [XmlAttribute]        public string Text;

    public UnityEngine.Object GetTheData()
    {
        string CompleteFileName = VirtualWorldTutorials._ContentPath + FileName; 
        // Only "Texture2D" and "MovieTexture" are recognised. Any other FileType, including null,
        // falls through to return null, as does a resource that Resources.Load cannot find.
        switch(FileType)
        {
            case "Texture2D": return Resources.Load<Texture2D>(CompleteFileName); 
            case "MovieTexture": return Resources.Load<MovieTexture>(CompleteFileName); 
        }
        return null;
    }
}

[System.Serializable]
public class Tutorial:NamedEntity
{
    [XmlAttribute]        public string Title;
    [XmlArray("Contents")][XmlArrayItem("Content")]        public List<TutorialContent> Content = new List<TutorialContent>();
    [XmlAttribute]        public string name { get; set; }
}

public static class VirtualWorldTutorials
{
    internal const string _ContentPath = "Tutorial/Contents/";
    const string _TutorialPath = "Tutorial/";
    private static Tutorial[] _current = null;
    public static Tutorial[] current
    {
        get
        {
            // The result is cached after the first access. Load returns an empty array rather than
            // null when it fails, so a failed load is cached as well and is not retried.
            if (_current == null)
            {
                // The switch has only a default case, so every platform id loads
                // Tutorial/Tutorial.
                switch (PlatformInfo.current.id)
                {
                    default:
                        _current = Load(_TutorialPath+"Tutorial");
                        break;
                }
            }
            return _current;
        }
    }

    public static Tutorial[] Load(string path)
    {
        try
        {
            // A missing resource leaves text null, so text.text throws. That exception and any XML
            // error are logged below, and an empty array is returned.
            TextAsset text = Resources.Load<TextAsset>(path);

            // The root override makes the deserializer expect a VirtualWorldTutorials element
            // wrapping the Tutorial elements.
            XmlSerializer serlizer = new XmlSerializer(typeof(Tutorial[]), new XmlRootAttribute("VirtualWorldTutorials"));
            using (StringReader reader = new StringReader(text.text))
            {
                return (Tutorial[])serlizer.Deserialize(reader);
            }
        }
        catch (System.Exception e)
        {
            UnityEngine.Debug.LogException(e);
        }
        return new Tutorial[0];
    }
}
