/*
 * Versus result screen that decides the winner by whether the player died, then fills the winner
 * and loser labels and moves the rating by one. A win also adds 10 money and counts the game
 * toward achievements. Both outcomes then save, submit the score and check achievements.
 */
using UnityEngine;

public class MLoseScreen : BaseScreen
{
    public Battle Battle;

    public UILabel PlayerRate;
    public UILabel WinName;
    public UILabel WinScore;
    public UILabel LoseName;
    public UILabel LoseScore;

    public override void Show()
    {
        base.Show();

        // A dead player means the enemy won. Otherwise the player is treated as the winner.
        if (Battle.Player.IsDead)
        {
            WinName.text = Game.Data.Enemy.Name;
            WinScore.text = Game.Data.Enemy.Score.ToString();
            LoseName.text = Game.Data.User.Name;
            LoseScore.text = Game.Data.User.Score.ToString();

            PlayerRate.text = Localization.Get("lng_rating") + ": -1";
            // The rating moves by exactly one step per result, down on a loss here and up on a win
            // below.
            Game.Data.User.AddRate(-1);
			
			Game.Achivements.Achivement.SendLose();
			Game.Quests.Quest.Update(false, true, Battle.Player.Score);
        }
        else
        {
            PlayerRate.text = Localization.Get("lng_rating") + ": +1" + "\n+[$]" + (10 + Battle.Player.MoneyEarned);
            Game.Data.User.Money += 10;
            WinName.text = Game.Data.User.Name;
            WinScore.text = Game.Data.User.Score.ToString();
            LoseName.text = Game.Data.Enemy.Name;
            LoseScore.text = Game.Data.Enemy.Score.ToString();
            Game.Data.User.AddRate(1);

            Game.Achivements.Achivement.GamesContract += 1;
            Game.Achivements.Achivement.GamesNotSpecial += 1;
            Game.Quests.Quest.Update(false, false, Battle.Player.Score);
        }

        Game.Data.User.Save();
        Server.SubmitScore();

        Game.Achivements.Achivement.Score = Battle.Player.Score;
        Game.Achivements.Achivement.CheckAchievements();
    }
}
