/*
 * Keeps a label showing the user's money, filling it at start and again on every MoneyChange
 * event.
 */
using UnityEngine;

namespace Assets.Scripts.UI
{
    public class MoneyUpdater : MonoBehaviour
    {
        public UILabel Label;

        public void Start()
        {
            Game.Data.User.MoneyChange += UpdateText;
            UpdateText();
        }

        private void UpdateText()
        {
            Label.text = Game.Data.User.Money.ToString();
        }
    }
}
