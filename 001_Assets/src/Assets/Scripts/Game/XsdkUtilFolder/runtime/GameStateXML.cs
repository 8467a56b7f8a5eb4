/*
 * Converts objects to and from XML with XmlSerializer and stores the text as UTF-8 files under
 * Application.persistentDataPath through Global's byte read and write helpers. The type is found
 * by name in this assembly; when serializing, the object's own type is the fallback.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;

// XML save files of GameSateData: objects to and from XML text, files under the app's data folder.
public static class GameStateXML
{
	public static string SerializeObject(object obj, string typeName)
	{
		XmlSerializer xs = new XmlSerializer(FindType(typeName, obj));
		// Utf8StringWriter makes the XML declaration say utf-8 instead of StringWriter's utf-16,
		// matching the bytes CreateXML writes.
		using (StringWriter sw = new Utf8StringWriter())
		{
			xs.Serialize(sw, obj);
			return sw.ToString();
		}
	}

	public static object DeserializeObject(string xml, string typeName)
	{
		XmlSerializer xs = new XmlSerializer(FindType(typeName, null));
		using (StringReader sr = new StringReader(xml))
		{
			return xs.Deserialize(sr);
		}
	}

	public static void CreateXML(string fileName, string data)
	{
		Global.WriteBytes(FilePath(fileName), Encoding.UTF8.GetBytes(data));
	}

	// the file's text, or an empty string when there is none
	public static string LoadXML(string fileName)
	{
		byte[] data = Global.ReadBytes(FilePath(fileName));
		return data == null ? string.Empty : Encoding.UTF8.GetString(data);
	}

	static string FilePath(string fileName)
	{
		return Path.Combine(Application.persistentDataPath, fileName);
	}

	static Type FindType(string typeName, object obj)
	{
		// Assembly.GetType needs the full name including any namespace; an unknown name with no
		// object to fall back on throws ArgumentException.
		Type t = typeof(GameStateXML).Assembly.GetType(typeName);
		if (t == null && obj != null)
			t = obj.GetType();
		if (t == null)
			throw new ArgumentException("unknown type " + typeName);
		return t;
	}

	class Utf8StringWriter : StringWriter
	{
		public override Encoding Encoding { get { return Encoding.UTF8; } }
	}
}
