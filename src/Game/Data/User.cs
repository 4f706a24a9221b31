/*
 * Keeps the local player's state in static members: plain fields for session data, and properties
 * backed by ProtectedParameter for the values that one ProtectedPrefs table stores under keys
 * prefixed "user_". Money and Pepper raise their change events on every set. Character is stored
 * as its index in Characters.Names. Load zeroes every stored value before reading, and Save writes
 * them and then flushes PlayerPrefs.
 */
using System;
using System.Collections;
using ProtectedSystem;
using UnityEngine;

namespace Game.Data
{
	public static class User
	{
		public static string Name = "Player";
		public static string UID;
		public static int Score;
		public static int ScorePlace;
		public static int ScoreDailyPlace;
		public static int RatePlace;
		public static int RateDailyPlace;
		public static DateTime Date;
		public static ArrayList Friends = new ArrayList();
		public static bool InvertInput;
		public static int ContinuePrice = 30;

		public static event Action MoneyChange;
		public static event Action PepperChange;

		/// <summary>
		/// Every parameter is built with 0 and int.MaxValue except two: _weeklyId takes no
		/// arguments and _tutorial takes 0 and 1.
		/// </summary>
		private static readonly ProtectedParameter _money = new ProtectedParameter(0, int.MaxValue);
		private static readonly ProtectedParameter _pepper = new ProtectedParameter(0, int.MaxValue);
		private static readonly ProtectedParameter _character = new ProtectedParameter(0, int.MaxValue);
		private static readonly ProtectedParameter _bestScore = new ProtectedParameter(0, int.MaxValue);
		private static readonly ProtectedParameter _dailyScore = new ProtectedParameter(0, int.MaxValue);
		private static readonly ProtectedParameter _rate = new ProtectedParameter(0, int.MaxValue);
		private static readonly ProtectedParameter _dailyRate = new ProtectedParameter(0, int.MaxValue);
		private static readonly ProtectedParameter _weeklyRate = new ProtectedParameter(0, int.MaxValue);
		private static readonly ProtectedParameter _weeklyId = new ProtectedParameter();
		private static readonly ProtectedParameter _tutorial = new ProtectedParameter(0, 1);

		/// <summary>
		/// Load and Save go only through this table, so a new stored value needs an entry here as
		/// well as a field.
		/// </summary>
		private static readonly ProtectedPrefs _prefs = new ProtectedPrefs
		{
			Prefix = "user_",
			["money"] = _money,
			["pepper"] = _pepper,
			["character"] = _character,
			["bestscore"] = _bestScore,
			["dailyscore"] = _dailyScore,
			["rate"] = _rate,
			["dailyrate"] = _dailyRate,
			["weeklyrate"] = _weeklyRate,
			["weeklyid"] = _weeklyId,
			["tutorial"] = _tutorial
		};

		public static int Money
		{
			get { return _money.Value; }
			set
			{
				_money.Value = value;
				// Raised after the value is stored, on every set even when the value is unchanged,
				// so handlers already read the new Money.
				if (MoneyChange != null) MoneyChange();
			}
		}

		public static int Pepper
		{
			get { return _pepper.Value; }
			set
			{
				_pepper.Value = value;
				if (PepperChange != null) PepperChange();
			}
		}

		public static string Character
		{
			get { return Characters.Get(_character.Value); }
			// Only the index is stored; Avatar returns that same index.
			set { _character.Value = Array.IndexOf(Characters.Names, value); }
		}

		public static int Avatar
		{
			get { return _character.Value; }
		}

		public static int BestScore { get { return _bestScore.Value; } set { _bestScore.Value = value; } }
		public static int DailyScore { get { return _dailyScore.Value; } set { _dailyScore.Value = value; } }
		public static int Rate { get { return _rate.Value; } set { _rate.Value = value; } }
		public static int DailyRate { get { return _dailyRate.Value; } set { _dailyRate.Value = value; } }
		public static int WeeklyRate { get { return _weeklyRate.Value; } set { _weeklyRate.Value = value; } }
		public static int WeeklyId { get { return _weeklyId.Value; } set { _weeklyId.Value = value; } }
		/// <summary>
		/// Any stored value other than 1 reads as false.
		/// </summary>
		public static bool TutorialComplete { get { return _tutorial.Value == 1; } set { _tutorial.Value = value ? 1 : 0; } }

		/// <summary>
		/// Adds one delta to all three counters, e.g. delta -5 on rates 100, 20 and 40 gives 95, 15
		/// and 35.
		/// </summary>
		public static void AddRate(int delta)
		{
			Rate += delta;
			DailyRate += delta;
			WeeklyRate += delta;
		}

		/// <summary>
		/// Starts from the defaults, so keys missing from PlayerPrefs read as a new user.
		/// </summary>
		public static void Load()
		{
			foreach (var p in _prefs.Values)
			{
				((ProtectedParameter)p).Value = 0;
			}

			_prefs.Load();
			// UID comes from AApplication and is not one of the stored prefs.
			UID = AApplication.GetUniqueID();
		}

		public static void Save()
		{
			_prefs.Save();
			// PlayerPrefs.Save runs after _prefs.Save and writes pending PlayerPrefs changes to
			// disk.
			PlayerPrefs.Save();
		}
	}
}
