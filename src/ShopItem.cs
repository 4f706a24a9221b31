/*
 * Shop entry whose click plays a video ad and then grants Value money, shows the amount and saves.
 * When the entry is not a video, the click passes its Index to the OnBuy handler, if one is
 * attached.
 */
using System;
using UnityEngine;

public class ShopItem : MonoBehaviour
{
    public UILabel Money;
    public UILabel Price;
    public int Value;
    [HideInInspector]
    public int Index;
    public bool IsVideo;

    public Action<int> OnBuy;

    public void OnClick()
    {
        if (IsVideo)
        {
            Engine.ShowVideoAds(() =>
                {
                    Game.Data.User.Money += Value;
                    MoneyWindow.Activate(Value);
                    Game.Data.User.Save();
                });
        }
        else
        {
            if (OnBuy != null)
            {
                OnBuy(Index);
            }
        }
    }
}
