/*
 * Stores a value of any XML-serializable type as an XML string in Unity PlayerPrefs under a key,
 * and reads it back or deletes it by that key.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

public class LJStateStorage
{
	public LJStateStorage()
	{
	}

	public static T LoadData<T>(string key)
	{
		if (PlayerPrefs.HasKey(key))
		{
			XmlSerializer xzr = new XmlSerializer(typeof(T));
			StringReader sr = new StringReader(PlayerPrefs.GetString(key));
			XmlTextReader xr = new XmlTextReader(sr);
			// Clearing the resolver stops the reader from fetching external DTDs or entities named
			// in the stored text.
			xr.XmlResolver = null;

			return (T)xzr.Deserialize(xr);
		}
		else
		{
			// A missing key gives default(T): null for reference types, zero for numbers.
			return default(T);
		}
	}

	public static void SaveData<T>(string key, T source)
	{
		XmlSerializer xzr = new XmlSerializer(typeof(T));
		StringWriter sw = new StringWriter();
		xzr.Serialize(sw, source);
		PlayerPrefs.SetString(key, sw.ToString());
	}

	public static void ClearData(string key)
	{
		PlayerPrefs.DeleteKey(key);
	}
}
