/*
 * One character entry in the shop. The Available setter swaps its select and buy buttons, and a
 * click unlocks the character if needed and then moves the static selection here.
 */
using UnityEngine;

public class CharacterShopItem : MonoBehaviour
{
    public static CharacterShopItem Selected;

    public UILabel Caption;
    public GameObject Checked;
    public GameObject ButtonSelect;
    public GameObject ButtonBuy;
    public UITexture Icon;
    public string Character;

    private bool _available;

    public bool Available
    {
        get { return _available; }
        set
        {
            _available = value;
            
            ButtonSelect.SetActive(value);
            ButtonBuy.SetActive(!value);
        }
    }

    public void OnClick()
    {
        if (!Available)
        {
            // Unlocking costs 2000. For example, 2500 money leaves 500, while 1999 opens the money
            // shop and selects nothing.
            if (Game.Data.User.Money >= 2000)
            {
                Game.Data.User.Money -= 2000;
                Game.Data.Characters.GrantAccess(Character);
                Available = true;
				GoogleAnalyticsV4.instance.LogEvent("Game", "Character", "GrantAccess", 0);
            }
            else
            {
                UI.ShowScreen("MoneyShop");
                return;
            }
        }

        // Selected must already be set, normally by CharacterShop, because the previous entry is
        // cleared before this one takes over.
        Selected.ButtonSelect.SetActive(true);
        Selected.Checked.SetActive(false);

        Selected = this;
        Game.Data.User.Character = Character;
        Game.Data.User.Save();

        Selected.ButtonSelect.SetActive(false);
        Selected.Checked.SetActive(true);
    }
}
