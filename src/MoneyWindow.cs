/*
 * Opens the MoneyWindow and shows the given money amount in its label.
 */
using UnityEngine;

public class MoneyWindow : BaseWindow
{
    public UILabel Money;

    public static void Activate(int money)
    {
        var window = UI.ShowWindow<MoneyWindow>("MoneyWindow", false);
        window.Money.text = money.ToString();
    }
}
