/*
 * Single-player game-over screen. On show it records the run's score, raises the best and daily
 * scores, saves, submits, and updates achievements and quests. Continuing costs money, and the
 * price doubles each time.
 */
using UnityEngine;

public class LoseScreen : BaseScreen
{
    public UILabel Score;
    public UILabel Best;
    public Battle Battle;
    public UILabel ContinuePrice;

    public override void Show()
    {
        base.Show();

        Game.Data.User.Score = Battle.Player.Score;

        // The best and daily scores only ever rise, so a lower run leaves them unchanged.
        if (Game.Data.User.BestScore < Game.Data.User.Score)
        {
            Game.Data.User.BestScore = Game.Data.User.Score;
        }

        if (Game.Data.User.DailyScore < Game.Data.User.Score)
        {
            Game.Data.User.DailyScore = Game.Data.User.Score;
        }

        Game.Data.User.Save();

        Score.text = "SCORE: " + Game.Data.User.Score;
        Best.text = "BEST: " + Game.Data.User.BestScore;

        Server.SubmitScore();

        Game.Achivements.Achivement.Score = Game.Data.User.Score;
        Game.Achivements.Achivement.CheckAchievements();

        Game.Quests.Quest.Update(true, false, Battle.Instance.Player.Score);

        ContinuePrice.text = Game.Data.User.ContinuePrice.ToString();
    }

    public void OnContinue()
    {
        if (Game.Data.User.Money >= Game.Data.User.ContinuePrice)
        {
			GoogleAnalyticsV4.instance.LogEvent("Game", "Continue", Game.Data.User.ContinuePrice.ToString(), 0);
            Game.Data.User.Money -= Game.Data.User.ContinuePrice;
            // The price doubles with each paid continue, from 30 to 60 to 120, until
            // SinglePlayerScreen resets it.
            Game.Data.User.ContinuePrice *= 2;
            Game.Data.User.Save();

            // The flag is set only for a paid continue. OnNext reopens the game without setting
            // it.
            Battle.SaveUser = true;
            UI.ShowScreen("GameScreen");
        }
        else
        {
            UI.ShowScreen("MoneyShop");
        }
    }
	
	public void OnNext()
    {
        UI.ShowScreen("GameScreen");
    }
}
