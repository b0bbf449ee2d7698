using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Reads and writes the game's XML data files under Resources (paths like "Game/WorldsInfo.txt").
/// </summary>
public static class ResourceManager
{
	public static T DeserializeFromTextFile<T>(string path) {
		string resource = Path.ChangeExtension(path, null);
		TextAsset asset = Resources.Load(resource, typeof(TextAsset)) as TextAsset;
		XmlSerializer serializer = new XmlSerializer(typeof(T));
		using(StringReader reader = new StringReader(asset.text)) {
			return (T)serializer.Deserialize(reader);
		}
	}

	// writes into the project's Resources folder (editor only)
	public static bool SerializeToTextFile(string path, object o) {
		try {
			string file = Application.dataPath + "/Resources/" + path;
			XmlSerializer serializer = new XmlSerializer(o.GetType());
			using(StreamWriter writer = new StreamWriter(file)) {
				serializer.Serialize(writer, o);
			}
			return true;
		}
		catch(Exception e) {
			Debug.LogError("ResourceManager: cannot write " + path + ": " + e.Message);
			return false;
		}
	}
}
