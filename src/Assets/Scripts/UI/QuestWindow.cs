/*
 * Quest window that shows one of three states each time it is enabled: a reward to collect, a
 * locked quest opened by watching a video ad, or the active quest's description. ShowAds, Pickup
 * and ResetQuest each change the quest and then call OnEnable to redraw.
 */
using Game.Quests;
using UnityEngine;

namespace Assets.Scripts.UI
{
    public class QuestWindow : BaseWindow
    {
        public UILabel Description;

        public UILabel OpenTime;

        public GameObject OpenControlls;
        public GameObject QuestControlls;
        public GameObject RewardPepperControlls;
        public GameObject RewardMoneyControlls;

        public void OnEnable()
        {
            // Every group starts hidden, so each branch below only has to turn on what it needs.
            OpenControlls.SetActive(false);
            QuestControlls.SetActive(false);
            RewardPepperControlls.SetActive(false);
            RewardMoneyControlls.SetActive(false);

            if (Quest.IsComplete())
            {
                // A completed quest shows only the reward group that matches its type and skips
                // the rest of the refresh.
                RewardMoneyControlls.SetActive(Quest.Reward == Quest.RewardType.money);
                RewardPepperControlls.SetActive(Quest.Reward == Quest.RewardType.pepper);

                return;
            }

            // An expired quest is replaced before its state is read.
            if (Quest.IsExpires())
            {
                Quest.New();
            }

            OpenControlls.SetActive(!Quest.IsActive());

            // Exactly one of the open and quest groups ends up visible.
            QuestControlls.SetActive(!OpenControlls.activeSelf);

            if (!Quest.IsActive())
            {
                OpenTime.text = Quest.GetOpenTimeString();
            }

            Description.text = Quest.GetDescription();
        }

        public void ShowAds()
        {
            Engine.ShowVideoAds(() =>
                {
                    Quest.Activate();
                    OnEnable();
                    GoogleAnalyticsV4.instance.LogEvent("Ads", "RewardedVideo", "Quest", 0);
                });
        }

        public void Pickup()
        {
            if (Quest.Reward == Quest.RewardType.money)
            {
                Game.Data.User.Money += 250;
            }
            else
            {
                // Any reward type other than money pays 10 pepper, while money pays 250.
                Game.Data.User.Pepper += 10;
            }

            Quest.New();
            OnEnable();
			GoogleAnalyticsV4.instance.LogEvent("Game", "Quest", "Pickup", 0);
        }

        [ContextMenu("ResetQuest")]
        public void ResetQuest()
        {
            Quest.New();
            OnEnable();
        }
    }
}
