/*
 * Leaderboard screen with daily, world and friends pages. Each page shows rating or score tables
 * depending on the static IsRate flag, which the multiplayer and single-player screens set. Show
 * resets to the daily page, and Update refills the active page whenever the tournament's
 * UpdateTrack counter changes. SetTop writes the rows, the player line and how many controls the
 * shower reveals.
 */
using Game.Data;
using UnityEngine;

namespace Game.UI
{
	public class TopItem : MonoBehaviour
	{
		public UILabel Number;
		public UILabel Name;
		public UILabel Score;
		public UITexture Icon;

		public void SetData(int num, TournamentUser user)
		{
			// A position of 0 is shown as -- rather than as a number.
			Number.text = num == 0 ? "--" : num.ToString();
			Name.text = user.Name;
			Score.text = user.Score.ToString();
			Icon.mainTexture = Data.Characters.Ico(user.Avatar);
			Icon.MakePixelPerfect();
		}
	}
	
	public class TopScreen : BaseScreen
	{
		public static bool IsRate;

		public TopItem Player;
		public TopItem[] Items;

		public UIControlsShower Shower;

		public UIToggle DailyPage;
		public UIToggle WorldPage;
		public UIToggle FriendsPage;

		private int page;
		private int _topUpdate;

		public override void Show()
		{
			base.Show();
			Player.Name.text = Data.User.Name;
			Player.Icon.mainTexture = Data.Characters.Ico(Game.Data.User.Character);
			Player.Icon.MakePixelPerfect();
			WorldPage.value = false;
			FriendsPage.value = false;
			DailyPage.value = true;
			// Setting -1 makes the next Update fill the daily page, unless UpdateTrack itself is
			// -1.
			_topUpdate = -1;
			page = 0;
		}

		public void OnTopChange()
		{	
			// Every checked page toggle triggers a refill, in daily, world, friends order.
			if (DailyPage.value) OnDaily();
			if (WorldPage.value) OnWorld();
			if (FriendsPage.value) OnFriends();
		}

		public void OnDaily()
		{
			if (IsRate)
			{
				SetTop(Data.Tournament.RateDaily, Data.User.DailyRate, Data.User.RateDailyPlace);
			}
			else
			{
				SetTop(Data.Tournament.ScoreDaily, Data.User.DailyScore, Data.User.ScoreDailyPlace);
			}
			
			Debug.Log("OnDaily");
		}

		public void OnWorld()
		{
			if (IsRate)
			{
				SetTop(Data.Tournament.RateWorld, Data.User.Rate, Data.User.RatePlace);
			}
			else
			{
				SetTop(Data.Tournament.ScoreWorld, Data.User.BestScore, Data.User.ScorePlace);
			}

			Debug.Log("OnWorld");
		}

		public void OnFriends()
		{
			if (IsRate)
			{
				SetTop(Data.Tournament.RateFriends, Data.User.Rate, Data.Tournament.RateFriendsPlace);
			}
			else
			{
				SetTop(Data.Tournament.ScoreFriends, Data.User.BestScore, Data.Tournament.ScoreFriendsPlace);
			}

			Debug.Log("OnFriends");
		}

		private void SetTop(TournamentUser[] top, int uscore, int uplace)
		{
			for (var i = 0; i < Items.Length; i++)
			{
				// Rows past the end of the table are hidden. For example, 3 entries and 10 rows
				// fill rows 0 to 2, numbered 1 to 3, and hide the other 7.
				if (top.Length <= i)
				{
					Items[i].SetActive(false);

					continue;
				}

				Items[i].SetData(i + 1, top[i]);
			}

			Player.Score.text = uscore.ToString();
			Player.Number.text = "Вы №" + (uplace == 0 ? "--" : uplace.ToString());
			// Asks the shower to reveal top.Length + 2 controls, which is 5 for a three-entry
			// table.
			Shower.OnShow(top.Length + 2);
		}

		public override bool OnBack()
		{
			if (IsRate)
			{
				global::UI.ShowScreen("MultyPlayScreen");
			}
			else
			{
				global::UI.ShowScreen("SinglePlayScreen");
			}

			return true;
		}

		public void DoBack()
		{
			OnBack();
		}

		public void Update()
		{
			// Polls the counter each frame, so new tournament data redraws the current page
			// without an event.
			if (_topUpdate != Data.Tournament.UpdateTrack)
			{
				_topUpdate = Data.Tournament.UpdateTrack;
				OnTopChange();
			}
		}
	}
}
