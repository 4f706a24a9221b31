// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that lists the configured products and never takes payment.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	/// <summary>
	/// Only Consumable is defined here; Unity IAP also has NonConsumable and Subscription.
	/// </summary>
	public enum ProductType
	{
		Consumable,
	}

	public enum InitializationFailureReason
	{
		PurchasingUnavailable,
		NoProductsAvailable,
		AppNotKnown,
	}

	public enum PurchaseFailureReason
	{
		PaymentDeclined,
	}

	public enum PurchaseProcessingResult
	{
		Complete,
	}

	public interface IPurchasingModule
	{
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		private static readonly StandardPurchasingModule _instance = new StandardPurchasingModule();

		public static StandardPurchasingModule Instance()
		{
			return _instance;
		}
	}

	public interface IStoreConfiguration
	{
	}

	public interface IGooglePlayConfiguration : IStoreConfiguration
	{
		void SetPublicKey(string key);
	}

	public interface IStoreExtension
	{
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RegisterPurchaseDeferredListener(Action<Product> callback);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public class ProductDefinition
	{
		public string id;
		public ProductType type;
	}

	public class ProductMetadata
	{
		public string localizedPriceString;
		public string localizedTitle;
		public string localizedDescription;
		public string isoCurrencyCode;
		public decimal localizedPrice;
	}

	public class Product
	{
		public ProductDefinition definition;
		public ProductMetadata metadata;
		public bool availableToPurchase;
		public string receipt;
	}

	public class ProductCollection
	{
		public Product[] all;
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct;
	}

	public interface IStoreListener
	{
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> Products = new List<ProductDefinition>();
		private readonly Store _store = new Store();

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			// The modules passed in are ignored here.
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			Products.Add(new ProductDefinition { id = id, type = type });
			return this;
		}

		public T Configure<T>() where T : IStoreConfiguration
		{
			return (T)(object)_store;
		}
	}

	public static class UnityPurchasing
	{
		// Answers at once with the products that were added.
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var store = builder.Configure<IGooglePlayConfiguration>() as Store;
			store.Listener = listener;
			// Every product gets the same fixed metadata here (0.99 USD, its id as title), where
			// Unity IAP fills metadata from the store's listing.
			store.products = new ProductCollection { all = builder.Products.ConvertAll(d => new Product
			{
				definition = d,
				metadata = new ProductMetadata { localizedPriceString = "$0.99", localizedTitle = d.id, localizedDescription = "", isoCurrencyCode = "USD", localizedPrice = 0.99m },
				availableToPurchase = true,
			}).ToArray() };
			listener.OnInitialized(store, store);
		}
	}

	// The store, its controller, extensions and configuration in one; no purchase goes through.
	internal class Store : IStoreController, IExtensionProvider, IAppleExtensions, IGooglePlayConfiguration
	{
		public IStoreListener Listener;

		public ProductCollection products { get; set; }

		public void InitiatePurchase(Product product)
		{
			Console.WriteLine("[IAP] purchase of " + product.definition.id + " declined: unpaid");
			Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
		}

		public T GetExtension<T>() where T : IStoreExtension
		{
			return (T)(object)this;
		}

		/// <summary>
		/// The callback is dropped and never called, while in Unity IAP it runs when an App Store
		/// purchase is deferred.
		/// </summary>
		public void RegisterPurchaseDeferredListener(Action<Product> callback)
		{
		}

		public void SetPublicKey(string key)
		{
		}
	}
}
