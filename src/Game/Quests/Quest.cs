/*
 * Keeps one randomly generated quest as static state that is persisted to PlayerPrefs. Load
 * restores it and falls back to New when either time key is missing. New picks a type, a reward
 * and targets scaled from the user's best score; the quest opens six hours later and expires six
 * hours after that. Each match result is passed to Update, which advances the counter for the
 * current type, sets Complete once the target is reached, and saves. IsActive, IsExpires and
 * IsComplete let callers decide when to show, replace or reward the quest.
 */
using System;
using UnityEngine;

namespace Game.Quests
{
	public static class Quest
	{
		private enum QuestType
		{
			SingleScore, //Single Mode/Набрать очков
			ScoreLine, //Набрать очки на протяжении n матчей
			WinsLine, //Multiplayer/Выиграть n раз
			Wins //Multiplayer
		}
		
		public enum RewardType
		{
			money,
			pepper
		}
		
		private static QuestType Type;
		public static DateTime ExpiresTime;
		public static DateTime OpenTime; //Новый квест через какое время
		public static bool Complete;
		public static RewardType Reward;
		
		private static int QuestScore; //Кол-во очков для прохождения
		private static int QuestWins; //Сколько раз победить
		/// <summary>
		/// Progress counter for the three types that count matches; New resets it to zero, and so
		/// does a loss in the streak types.
		/// </summary>
		private static int Wins;
		
		/// <summary>
		/// Update never clears Complete. State is saved on every call except the early returns for
		/// a match in the wrong mode.
		/// </summary>
		public static void Update(bool isSingle, bool isLose, int score)
		{
			switch (Type)
			{
				case QuestType.SingleScore:
					if(!isSingle)
						return;
					if(score>=QuestScore)
						Complete = true;
					break;
				// ScoreLine accepts both modes. A loss resets the count before the score check, so
				// a lost match that still reaches QuestScore counts as one. With QuestWins 3,
				// three qualifying matches are needed with no loss between them.
				case QuestType.ScoreLine:
					if(isLose)
						Wins = 0;
					if(score>=QuestScore)
						Wins++;
					if(Wins>=QuestWins)
						Complete = true;
					break;
				case QuestType.WinsLine:
					if(isSingle)
						return;
					if(isLose)
						Wins = 0;
					else
						Wins++;
					if(Wins>=QuestWins)
						Complete = true;
					break;
				// Non-lost matches add up over time, and a loss does not reset the count.
				case QuestType.Wins:
					if(isSingle)
						return;
					if(!isLose)
						Wins++;
					if(Wins>=QuestWins)
						Complete = true;
					break;
			}
			Save();
		}
		
		private static void Save ()
		{
			PlayerPrefs.SetInt("q_type", (int)Type);
			PlayerPrefs.SetInt("q_reward", (int)Reward);
			PlayerPrefs.SetInt("q_score", QuestScore);
			PlayerPrefs.SetInt("q_qwins", QuestWins);
			PlayerPrefs.SetInt("q_wins", Wins);
			PlayerPrefs.SetInt("q_complete", Complete ? 1 : 0);
			// Times are written with DateTime.ToString and read back with DateTime.Parse, and both
			// use the current culture.
			PlayerPrefs.SetString("q_opentime", OpenTime.ToString());
			PlayerPrefs.SetString("q_expiresyime", ExpiresTime.ToString());
			Debug.LogFormat("Quest state/QScore: {0}/ QWins: {1}/Wins: {2}/Complete: {3}", QuestScore, QuestWins, Wins, Complete);
		}
		
		public static void Load ()
		{
			QuestScore = PlayerPrefs.GetInt("q_score", 0);
			QuestWins = PlayerPrefs.GetInt("q_qwins", 0);
			Wins = PlayerPrefs.GetInt("q_wins", 0);
			Complete = PlayerPrefs.GetInt("q_complete", 0)==1;
			Type = (QuestType)PlayerPrefs.GetInt("q_type", 0);
			Reward = (RewardType) PlayerPrefs.GetInt("q_reward", 0);
			
			// If either time key is absent, the loaded values are discarded and a fresh quest is
			// generated and saved.
			if (PlayerPrefs.HasKey("q_opentime")) {
				OpenTime = DateTime.Parse(PlayerPrefs.GetString("q_opentime"));
			} else {
				New();
				return;
			}
			
			if (PlayerPrefs.HasKey("q_expiresyime")) {
				ExpiresTime = DateTime.Parse(PlayerPrefs.GetString("q_expiresyime"));
			} else {
				New();
				return;
			}
		}
		
		public static bool IsActive()
		{
			// True once the open time has passed; Activate makes it true at once by setting
			// OpenTime to now.
			return OpenTime < DateTime.Now;
		}
		
		public static bool IsExpires()
		{
			return ExpiresTime < DateTime.Now;
		}
		
		public static bool IsComplete()
		{
			return Complete;
		}
		
		public static void Activate()
		{
			OpenTime = DateTime.Now;
			Save();
		}
		
		public static void New()
		{
			Wins = 0;
			QuestScore = 0;
			QuestWins = 0;
			Complete = false;
			// ExpiresTime is derived from OpenTime at creation; Activate later moves only
			// OpenTime.
			OpenTime = DateTime.Now.AddHours(6);
			ExpiresTime = OpenTime.AddHours(6);
			
			// Random.Range with int arguments excludes the maximum, so 0 to 3 covers all four
			// types and 0 to 1 covers both rewards.
			Type = (QuestType)UnityEngine.Random.Range(0, 4);
			Reward = (RewardType)UnityEngine.Random.Range(0, 2);
			
			// Targets scale with the best score, which is floored at 20. For example, a best score
			// of 100 gives SingleScore a target of 50 to 99, and ScoreLine 20 to 49 points over 3
			// to 10 matches. Wins needs 3 to 20 wins and WinsLine 2 to 5.
			int score = Mathf.Max(Game.Data.User.BestScore, 20);
			
			switch (Type)
			{
				case QuestType.SingleScore:
					QuestScore = UnityEngine.Random.Range(score/2, score);
					break;
				case QuestType.ScoreLine:
					QuestScore = UnityEngine.Random.Range(score/5, score/2);
					QuestWins = UnityEngine.Random.Range(3,11);
					break;
				case QuestType.Wins:
					QuestWins = UnityEngine.Random.Range(3, 21);
					break;
				case QuestType.WinsLine:
					QuestWins = UnityEngine.Random.Range(2, 6);
					break;
			}
			Save();
		}

		public static string GetDescription()
		{
			switch (Type)
			{
				case QuestType.SingleScore:
					return string.Format(Localization.Get("q_ss"), QuestScore);
				case QuestType.ScoreLine:
					return string.Format(Localization.Get("q_sl"), QuestScore, QuestWins);
				case QuestType.WinsLine:
					return string.Format(Localization.Get("q_wl"), QuestWins);
				case QuestType.Wins:
					return string.Format(Localization.Get("q_w"), QuestWins);
				default:
					return string.Empty;
			}
		}
		
		public static string GetOpenTimeString()
		{
			var d = OpenTime - DateTime.Now;
			// Shows only the hours and minutes of the remaining time, with two digits each, for
			// example 05:07; any whole days are not shown.
			return string.Format("{0}:{1}", d.Hours.ToString("00"), d.Minutes.ToString("00"));
		}
	}
}
