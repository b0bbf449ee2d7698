// Stand-in for NGUI (Localization): the game's strings from Resources/Localization.txt, one
// "KEY,text" line each; "\n" in the text is a line break.
using UnityEngine;
using System.Collections.Generic;

public static class Localization
{
	static Dictionary<string, string> _strings;

	/// <summary>
	/// The text for key, or the key itself when it has none.
	/// </summary>
	public static string Get(string key)
	{
		if(_strings == null)
			Load();
		string text;
		if(_strings.TryGetValue(key, out text))
			return text;
		return key;
	}

	static void Load()
	{
		_strings = new Dictionary<string, string>();
		TextAsset asset = Resources.Load("Localization") as TextAsset;
		string[] lines = asset.text.Split('\n');
		for(int i = 0; i < lines.Length; ++i)
		{
			string line = lines[i].TrimEnd('\r');
			int comma = line.IndexOf(',');
			if(comma < 0)
				continue;
			_strings[line.Substring(0, comma)] = line.Substring(comma + 1).Replace("\\n", "\n");
		}
	}
}
