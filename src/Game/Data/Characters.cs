using System;
using ProtectedSystem;
using UnityEngine;

namespace Game.Data
{
	public static class Characters
	{
		public static string[] Names = new string[0];

		private static ProtectedIntArray _owned = new ProtectedIntArray(0);
		private static readonly ProtectedPrefs _prefs = new ProtectedPrefs { Prefix = "characters_" };

		/// <summary>
		/// Names come from the stats rows; the first character is owned from the start.
		/// </summary>
		public static void Load()
		{
			CsvLoader.Load();
			Names = new string[CsvLoader.CsvData.Count];
			for (var i = 0; i < Names.Length; i++)
			{
				Names[i] = CsvLoader.CsvData[i].Name;
			}

			_owned = new ProtectedIntArray(Names.Length);
			_owned[0] = 1;
			_prefs["owned"] = _owned;
			_prefs.Load();
		}

		/// <summary>
		/// An index out of range (e.g. an avatar from the server) gives the first character.
		/// </summary>
		public static string Get(int index)
		{
			return index >= 0 && index < Names.Length ? Names[index] : Names[0];
		}

		public static Texture2D Ico(int index)
		{
			return Ico(Get(index));
		}

		public static Texture2D Ico(string name)
		{
			return ResolutionSwitchController.LoadTexture("Icons/" + name);
		}

		public static bool IsAvailable(int index)
		{
			return index < _owned.Count && _owned[index] == 1;
		}

		public static void GrantAccess(string name)
		{
			var index = Array.IndexOf(Names, name);
			while (_owned.Count <= index)
			{
				_owned.Add(0);
			}

			_owned[index] = 1;
			_prefs.Save();
			PlayerPrefs.Save();
		}
	}
}
