/*
 * Single-player menu that keeps the pepper and money labels current through user events. On each
 * enable it sets the shared flags that the character shop, the leaderboard and the battle read.
 */
using UnityEngine;

namespace Assets.Scripts.UI
{
    public class SinglePlayerScreen : MonoBehaviour
    {
        public UILabel BestScore;

        public UILabel PepperCount;
        public UILabel Money;

        public void Start()
        {
            Game.Data.User.PepperChange += PepperUpdate;
            Game.Data.User.MoneyChange += MoneyUpdate;
        }

        private void PepperUpdate()
        {
            PepperCount.text = Game.Data.User.Pepper.ToString();
        }

        private void MoneyUpdate()
        {
            Money.text = Game.Data.User.Money + "[$]";
        }

        public void OnEnable()
        {
            BestScore.text = Localization.Get("lng_best") + ": " + Game.Data.User.BestScore;
            CharacterShop.IsSingle = true;
            Game.UI.TopScreen.IsRate = false;
            PepperUpdate();
            MoneyUpdate();
            Battle.SaveUser = false;
            // Resets the continue cost that LoseScreen doubles on each paid continue, so continues
            // start again at 30.
            Game.Data.User.ContinuePrice = 30;
        }
    }
}
