// Stand-in for the engine's in-app purchasing service (UnityEngine.Purchasing): a store that
// knows the products it was given and never takes money; every purchase is answered unpaid.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable,
		NonConsumable
	}

	public enum PurchaseProcessingResult
	{
		Complete
	}

	public enum PurchaseFailureReason
	{
		PaymentDeclined
	}

	public enum InitializationFailureReason
	{
		PurchasingUnavailable
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
		void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreExtension
	{
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public class ProductDefinition
	{
		public string id { get; internal set; }
		public string storeSpecificId { get; internal set; }
	}

	public class ProductMetadata
	{
		public string localizedPriceString { get; internal set; }
	}

	public class Product
	{
		public ProductDefinition definition { get; internal set; }
		public ProductMetadata metadata { get; internal set; }
		public bool availableToPurchase { get; internal set; }
	}

	public class ProductCollection
	{
		internal readonly List<Product> all = new List<Product>();

		public Product WithStoreSpecificID(string id)
		{
			return all.Find(product => product.definition.storeSpecificId == id);
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; internal set; }
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance()
		{
			return new StandardPurchasingModule();
		}
	}

	public class ConfigurationBuilder
	{
		internal readonly List<string> ids = new List<string>();

		public static ConfigurationBuilder Instance(StandardPurchasingModule module)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			ids.Add(id);
			return this;
		}
	}

	public static class UnityPurchasing
	{
		// Test hook: only a test's own call sets it; then purchases are paid and processed.
		public static bool storePays;

		/// <summary>
		/// Calls OnInitialized before returning, with every product available, its store ID equal
		/// to its ID and an empty price string, unlike Unity IAP, which answers later with data
		/// from the store.
		/// </summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			StoreController controller = new StoreController(listener);
			foreach (string id in builder.ids)
			{
				controller.products.all.Add(new Product
				{
					definition = new ProductDefinition { id = id, storeSpecificId = id },
					metadata = new ProductMetadata { localizedPriceString = string.Empty },
					availableToPurchase = true
				});
			}
			listener.OnInitialized(controller, new ExtensionProvider());
		}

		private class StoreController : IStoreController
		{
			private readonly IStoreListener listener;
			private readonly ProductCollection collection = new ProductCollection();

			public StoreController(IStoreListener listener)
			{
				this.listener = listener;
			}

			public ProductCollection products
			{
				get { return collection; }
			}

			public void InitiatePurchase(Product product)
			{
				// Answers within the call and ignores what ProcessPurchase returns, unlike Unity
				// IAP, where the store replies later and a Pending result keeps the purchase open.
				if (storePays)
				{
					listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
				}
				else
				{
					listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				}
			}
		}

		private class ExtensionProvider : IExtensionProvider
		{
			private readonly object apple = new AppleExtensions();

			public T GetExtension<T>() where T : IStoreExtension
			{
				return apple is T ? (T)apple : default(T);
			}
		}

		// Nothing was ever bought, so nothing is restored.
		private class AppleExtensions : IAppleExtensions
		{
			public void RestoreTransactions(Action<bool> callback)
			{
				callback(false);
			}
		}
	}
}
