/*
 * Sets up in-app purchasing for five consumable coin packs and connects the store's products to
 * the ShopItems buttons. Awake registers the products and starts initialization. On success,
 * OnInitialized stores the controller, gives each button its price text and buy callback by
 * position, and hooks deferred purchases. A button press reaches OnBuy, which records the chosen
 * index, sets the in-progress flag and starts the purchase; ProcessPurchase or OnPurchaseFailed
 * then clears the flag. Products and ShopItems are paired by array position, and the coins
 * credited come from ShopItems at the recorded index.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections;
using System.Collections.Generic;
using System;

public class Billing : MonoBehaviour, IStoreListener
{
	private IStoreController m_Controller;
	private IAppleExtensions m_AppleExtensions;
	/// <summary>
	/// Set by OnBuy and cleared by ProcessPurchase or OnPurchaseFailed; while it is true, further
	/// OnBuy calls are ignored.
	/// </summary>
	private bool m_PurchaseInProgress;
	/// <summary>
	/// Position, in both ShopItems and products.all, of the purchase OnBuy last started;
	/// ProcessPurchase credits ShopItems at this index.
	/// </summary>
	private int _selectedIndex;
	
	public ShopItem[] ShopItems;

	
	/// <summary>
	/// The purchasing system calls this once initialization succeeds. m_Controller is assigned
	/// before InitUI runs because InitUI and OnBuy read products through it.
	/// </summary>
	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		m_Controller = controller;
		m_AppleExtensions = extensions.GetExtension<IAppleExtensions> ();
		
		InitUI(controller.products.all);
		
		m_AppleExtensions.RegisterPurchaseDeferredListener(OnDeferred);
		
		Debug.Log("Available items:");
		
		foreach (var item in controller.products.all)
		{
			// Only products the store reports as purchasable are logged.
			if (item.availableToPurchase)
			{
				Debug.Log(string.Join(" - ",
				                      new[]
				                      {
					item.metadata.localizedTitle,
					item.metadata.localizedDescription,
					item.metadata.isoCurrencyCode,
					item.metadata.localizedPrice.ToString(),
					item.metadata.localizedPriceString
				}));
			}
		}

		_selectedIndex = 0;
		
		for (var i=0; i<m_Controller.products.all.Length; i++) {
			var product = m_Controller.products.all[i];
			var t = string.Format("{0} - {1}", product.metadata.localizedTitle, product.metadata.localizedPriceString);
		}
	}
	
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
	{
		Debug.Log("Purchase OK: " + e.purchasedProduct.definition.id);
		Debug.Log("Receipt: " + e.purchasedProduct.receipt);
		
		// The coin amount is read from ShopItems at the index OnBuy last recorded. The money is
		// saved before the reward window is shown.
		Game.Data.User.Money += ShopItems[_selectedIndex].Value;
		Game.Data.User.Save();
		
		MoneyWindow.Activate(ShopItems[_selectedIndex].Value);
		
		m_PurchaseInProgress = false;
		GoogleAnalyticsV4.instance.LogEvent("Billing", "PurchaseSuccess", ShopItems[_selectedIndex].Value.ToString(), 0);
		// Complete tells the store that the consumable has been delivered and the transaction can
		// be finished.
		return PurchaseProcessingResult.Complete;
	}
	
	public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
	{
		Debug.Log("Purchase failed: " + item.definition.id);
		Debug.Log(r);
		GoogleAnalyticsV4.instance.LogEvent("Billing", "PurchaseFailed",item.definition.id, 0);
		// Clearing the flag lets the next OnBuy start a new purchase.
		m_PurchaseInProgress = false;
	}
	
	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log("Billing failed to initialize!");
		GoogleAnalyticsV4.instance.LogEvent("Billing", "InitFailed", error.ToString(), 0);
		
		switch (error) {
		case InitializationFailureReason.AppNotKnown:
			Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
			break;
		case InitializationFailureReason.PurchasingUnavailable:
			// Ask the user if billing is disabled in device settings.
			Debug.Log("Billing disabled!");
			break;
		case InitializationFailureReason.NoProductsAvailable:
			// Developer configuration error; check product metadata.
			Debug.Log("No products available for purchase!");
			break;
		}
	}
	
	public void Awake()
	{
		// Initialize later calls back into OnInitialized or OnInitializeFailed on this object.
		// Every product is consumable, so each one can be bought repeatedly.
		var module = StandardPurchasingModule.Instance();
		
		var builder = ConfigurationBuilder.Instance(module);
		
		builder.Configure<IGooglePlayConfiguration>().SetPublicKey("YOUR_GOOGLE_PLAY_PUBLIC_KEY");
		builder.AddProduct("com.callanex.game.fleengfood.1000.gold.coin", ProductType.Consumable);
		builder.AddProduct("com.callanex.game.fleengfood.2000.gold.coin", ProductType.Consumable);
		builder.AddProduct("com.callanex.game.fleengfood.4000.gold.coin", ProductType.Consumable);
		builder.AddProduct("com.callanex.game.fleengfood.8000.gold.coin", ProductType.Consumable);
		builder.AddProduct("com.callanex.game.fleengfood.12000.gold.coin", ProductType.Consumable);
		
		UnityPurchasing.Initialize(this, builder);
	}
	
	private void OnTransactionsRestored (bool success)
	{
		Debug.Log ("Transactions restored.");
	}
	
	/// <summary>
	/// Registered in OnInitialized for Apple deferred purchases; it only logs and does not change
	/// m_PurchaseInProgress.
	/// </summary>
	private void OnDeferred(Product item)
	{
		Debug.Log("Purchase deferred: " + item.definition.id);
		
	}
	
	private void InitUI(
		IEnumerable<Product> items)
	{
		// Pairs buttons with products by position and stops at the shorter array. For example,
		// with 5 products and 6 ShopItems, i runs 0 to 4 and the sixth button gets no price or
		// callback.
		for (int i = 0; i < m_Controller.products.all.Length &&
		                i < ShopItems.Length; i++) {
			var itemUI = ShopItems[i];
			var item = m_Controller.products.all[i];

			
			// The price text is the numeric localized price followed by the ISO currency code, for
			// example 0.99 USD.
			itemUI.Price.text = m_Controller.products.all[i].metadata.localizedPrice + " " +
				m_Controller.products.all[i].metadata.isoCurrencyCode;
			
			itemUI.Index = i;
			itemUI.OnBuy = OnBuy;
		}
	}
	
	private void OnBuy(int index)
	{
		// Ignores a press while another purchase is pending, or when the index is past the product
		// list, for example index 5 with 5 products.
		if (m_PurchaseInProgress || m_Controller.products.all.Length<=index)
			return;
		
		GoogleAnalyticsV4.instance.LogEvent("Billing", "PurchaseStart", ShopItems[index].Value.ToString(), 0);
		
		_selectedIndex = index;
		
		m_PurchaseInProgress = true;
		m_Controller.InitiatePurchase(m_Controller.products.all[index]);
	}
}
