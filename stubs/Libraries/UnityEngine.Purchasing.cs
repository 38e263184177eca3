// Stands in for Unity IAP: a store that knows the products it is given; every purchase fails as unpaid unless a test pays for it.
using System.Collections.Generic;

namespace UnityEngine.Purchasing {
	public enum ProductType { Consumable, NonConsumable, Subscription }

	public enum PurchaseProcessingResult { Complete, Pending }

	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

	public class ProductDefinition {
		public string id;
		public ProductType type;
	}

	public class ProductMetadata {
		/// <summary>
		/// The price and currency stay empty here, while Unity IAP fills them in from the store.
		/// </summary>
		public string localizedPriceString = string.Empty;
		public string isoCurrencyCode = string.Empty;
	}

	public class Product {
		public ProductDefinition definition = new ProductDefinition();
		public ProductMetadata metadata = new ProductMetadata();
		public bool availableToPurchase = true;
		public string receipt;
	}

	public class ProductCollection {
		public List<Product> all = new List<Product>();

		public Product WithID(string id) {
			return all.Find(p => p.definition.id == id);
		}
	}

	public interface IPurchasingModule {}

	public class StandardPurchasingModule : IPurchasingModule {
		public static StandardPurchasingModule Instance() {
			return new StandardPurchasingModule();
		}
	}

	public class ConfigurationBuilder {
		internal List<ProductDefinition> products = new List<ProductDefinition>();

		/// <summary>
		/// The module argument is ignored here, while in Unity IAP the modules decide which store
		/// the products come from.
		/// </summary>
		public static ConfigurationBuilder Instance(IPurchasingModule module) {
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type) {
			products.Add(new ProductDefinition { id = id, type = type });
			return this;
		}
	}

	public interface IExtensionProvider {}

	public interface IStoreController {
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
		void InitiatePurchase(string productId);
	}

	public interface IStoreListener {
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
	}

	public class PurchaseEventArgs {
		public Product purchasedProduct { get; private set; }

		public PurchaseEventArgs(Product product) {
			purchasedProduct = product;
		}
	}

	public static class UnityPurchasing {
		static IStoreListener listener;
		static Store store;

		class Store : IStoreController, IExtensionProvider {
			public ProductCollection products { get; } = new ProductCollection();

			public void InitiatePurchase(Product product) {
				Debug.Log("Purchase failed (unpaid): " + (product == null ? "null" : product.definition.id));
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
			}

			public void InitiatePurchase(string productId) {
				InitiatePurchase(products.WithID(productId));
			}
		}

		public static void Initialize(IStoreListener storeListener, ConfigurationBuilder builder) {
			listener = storeListener;
			store = new Store();
			foreach (ProductDefinition d in builder.products)
				store.products.all.Add(new Product { definition = d });
			// OnInitialized runs at once, inside Initialize, and initialization never fails, while
			// Unity IAP calls the listener later, once the store answers, and may call
			// OnInitializeFailed instead.
			listener.OnInitialized(store, store);
		}

		// For tests: the store is paid for this product and hands it to the listener.
		public static PurchaseProcessingResult Pay(string productId, string receipt) {
			Product product = store.products.WithID(productId);
			product.receipt = receipt;
			return listener.ProcessPurchase(new PurchaseEventArgs(product));
		}
	}
}
