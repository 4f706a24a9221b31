/*
 * Multiplayer menu screen that picks a new enemy on show and sets the shared shop and leaderboard
 * flags to rating mode. It keeps the pepper count and the tournament champion labels current.
 */
using UnityEngine;

namespace Assets.Scripts.UI
{
    public class MultyplayerScreen : BaseScreen
    {
        public UILabel ChampName;
        public UILabel ChampRate;
        public UITexture ChampIco;

        public UILabel PlayerRate;

        public UILabel PepperCount;

        private int _track;

        public void Start()
        {
            Game.Data.User.PepperChange += PepperUpdate;
        }

        private void PepperUpdate()
        {
            PepperCount.text = Game.Data.User.Pepper.ToString();
        }

        public override void Show()
        {
            base.Show();

            Game.Data.Enemy.NewEnemy();

            PlayerRate.text = Localization.Get("lng_rating") + ": " + Game.Data.User.WeeklyRate;
            CharacterShop.IsSingle = false;
            Game.UI.TopScreen.IsRate = true;
            PepperUpdate();
            // Resetting to -1 makes the next Update refill the champion block, unless UpdateTrack
            // itself is -1.
            _track = -1;
            Battle.SaveUser = false;
        }

        public void Update()
        {
            // Polls the tournament's change counter each frame. The champion name, rating and icon
            // are rewritten only when the counter differs from the last value seen.
            if (_track != Game.Data.Tournament.UpdateTrack)
            {
                _track = Game.Data.Tournament.UpdateTrack;
                ChampName.text = Game.Data.Tournament.WinnerName;
                ChampRate.text = Localization.Get("lng_rating") + ": " + Game.Data.Tournament.WinnerRate;
                ChampIco.mainTexture = Game.Data.Characters.Ico(Game.Data.Tournament.WinnerAvatar);
                ChampIco.MakePixelPerfect();
            }
        }
    }
}
