// Stand-in for NGUI: Localization, texts by key from Resources/Localization.csv (rows: key, then one column per language).
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
	public delegate void OnLocalizeNotification();

	public static OnLocalizeNotification onLocalize;
	private static string _language = "English";
	private static Dictionary<string, string> _texts;

	public static string language
	{
		get
		{
			return _language;
		}
		set
		{
			_language = value;
			_texts = null;
			Load();
			if (onLocalize != null)
			{
				onLocalize();
			}
		}
	}

	// The text of key in the current language; the key itself when there is none.
	public static string Get(string key)
	{
		if (_texts == null)
		{
			Load();
		}
		string text;
		return _texts.TryGetValue(key, out text) ? text : key;
	}

	private static void Load()
	{
		_texts = new Dictionary<string, string>();
		var asset = Resources.Load<TextAsset>("Localization");
		if (asset == null)
		{
			return;
		}
		var lines = asset.text.Replace("\r", "").Split('\n');
		int column = System.Array.IndexOf(Split(lines[0]), _language);
		for (int i = 1; i < lines.Length && column > 0; i++)
		{
			var row = Split(lines[i]);
			if (row.Length > column && row[0].Length > 0)
			{
				_texts[row[0]] = row[column];
			}
		}
	}

	// Comma-separated fields; a field in quotes may hold commas, and "" stands for a quote.
	private static string[] Split(string line)
	{
		var fields = new List<string>();
		var sb = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < line.Length; i++)
		{
			char c = line[i];
			if (c == '"' && quoted && i + 1 < line.Length && line[i + 1] == '"')
			{
				sb.Append(c);
				i++;
			}
			else if (c == '"')
			{
				quoted = !quoted;
			}
			else if (c == ',' && !quoted)
			{
				fields.Add(sb.ToString());
				sb.Length = 0;
			}
			else
			{
				sb.Append(c);
			}
		}
		fields.Add(sb.ToString());
		return fields.ToArray();
	}
}
