// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, kept in a JSON file in a folder the host sets.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static string _folder;
		static Dictionary<string, string> _values;

		// Host: the folder of the prefs file; setting it (re)loads the file there. Default: the current directory.
		public static string Folder
		{
			get { return _folder ?? Directory.GetCurrentDirectory(); }
			set { _folder = value; _values = null; }
		}

		static string FilePath { get { return Path.Combine(Folder, "PlayerPrefs.json"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (_values == null)
					_values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
				return _values;
			}
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static void SetString(string key, string value) { Values[key] = value; }

		public static int GetInt(string key, int defaultValue = 0)
		{
			string s;
			int i;
			return Values.TryGetValue(key, out s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out i) ? i : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			string s;
			return Values.TryGetValue(key, out s) ? s : defaultValue;
		}

		public static void DeleteAll() { Values.Clear(); }

		public static void Save()
		{
			Directory.CreateDirectory(Folder);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		}
	}
}
