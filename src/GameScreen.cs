/*
 * In-game HUD that restarts the battle on show and lays out the single or versus labels. It then
 * polls the battle each frame to draw the cooldown fills, the scores and the pepper count. The
 * cached score and pepper values are reset to -1 on show, so the first Update writes every label.
 */
using UnityEngine;

public class GameScreen : BaseScreen
{
	public UISprite PapperCooldown;
	public UISprite SpecialCooldown;
	public GameObject LockGame;

	public UILabel UserName;
	public UILabel UserScore;
	public UILabel UserSingleScore;

	public UILabel EnemyName;
	public UILabel EnemyScore;

	public UILabel PepperCount;

	public GameObject BtnPepper;
	public GameObject BtnSpec;
	
	private int userScore;
	private int enemyScore;
	private int pepperCount;

	public override void Show()
	{
		base.Show();

		PapperCooldown.fillAmount = 0;
		SpecialCooldown.fillAmount = 0;
		Battle.Instance.Restart();

		// Single mode shows only one score label, while versus shows both names and both scores.
		if (Battle.Instance.IsSingle)
		{
			EnemyName.SetActive(false);
			EnemyScore.SetActive(false);
			UserName.SetActive(false);
			UserScore.SetActive(false);
			UserSingleScore.SetActive(true);
		}
		else
		{
			UserSingleScore.SetActive(false);
			EnemyName.SetActive(true);
			EnemyScore.SetActive(true);
			UserName.SetActive(true);
			UserScore.SetActive(true);

			EnemyName.text = Game.Data.Enemy.Name;
		}

		UserName.text = Game.Data.User.Name;

		userScore = -1;
		enemyScore = -1;
		pepperCount = -1;

		// The special button exists only in versus battles.
		BtnSpec.SetActive(!Battle.Instance.IsSingle);

		OnLoaded();
	}

	private void OnLoaded()
	{
		// The lock overlay is hidden.
		LockGame.SetActive(false);
		// The AI's data is applied only in versus battles.
		Battle.Instance.ApplyData(Battle.Instance.Player);

		if (!Battle.Instance.IsSingle)
		{
			Battle.Instance.ApplyData(Battle.Instance.AI);
		}
	}

	public void Update()
	{
		// The fill is the remaining fraction of the cooldown. For example, a 5 second cooldown
		// with 2 seconds left gives 0.4.
		if (Battle.Instance.Player.PapperCooldownTime >= Time.time)
		{
			PapperCooldown.fillAmount = (Battle.Instance.Player.PapperCooldownTime - Time.time) /
			          Battle.Instance.Player.ConfigPepperCooldown;
		}
		else if (PapperCooldown.fillAmount != 0)
		{
			// Once the cooldown is over, the fill is set to zero only if it is not zero already.
			PapperCooldown.fillAmount = 0;
		}

		if (Battle.Instance.Player.SpecialCooldownTime >= Time.time)
		{
			SpecialCooldown.fillAmount = (Battle.Instance.Player.SpecialCooldownTime - Time.time) /
			                             Battle.Instance.Player.Special.Cooldown;
		}
		else if (SpecialCooldown.fillAmount != 0)
		{
			SpecialCooldown.fillAmount = 0;
		}

		if (userScore != Battle.Instance.Player.Score)
		{
			userScore = Battle.Instance.Player.Score;
			UserScore.text = userScore.ToString();
			UserSingleScore.text = userScore.ToString();
		}

		if (enemyScore != Battle.Instance.AI.Score)
		{
			enemyScore = Battle.Instance.AI.Score;
			EnemyScore.text = enemyScore.ToString();
		}

		if (pepperCount != Game.Data.User.Pepper)
		{
			pepperCount = Game.Data.User.Pepper;
			PepperCount.text = pepperCount.ToString();
			// The pepper button is hidden while the user has no pepper.
			BtnPepper.SetActive(pepperCount != 0);
		}
	}
}
