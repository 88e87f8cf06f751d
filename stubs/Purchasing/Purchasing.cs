// Stand-in for Unity IAP (UnityEngine.Purchasing): only the types and members StoreKitManager names.
// No store controller exists here, so nothing initializes and nothing can be paid for through it.
namespace UnityEngine.Purchasing
{
	public enum InitializationFailureReason { PurchasingUnavailable }

	public enum PurchaseFailureReason
	{
		PurchasingUnavailable
	}

	public enum PurchaseProcessingResult { Complete }

	public class ProductDefinition
	{
		public string id { get; }
	}

	public class ProductMetadata
	{
		public decimal localizedPrice { get; }
	}

	public class Product
	{
		public ProductDefinition definition { get; }
		public ProductMetadata metadata { get; }
	}

	public class ProductCollection
	{
		readonly Product[] all;
		public Product WithID(string id) { return System.Array.Find(all, p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; }
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
	}

	public interface IExtensionProvider
	{
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
		void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
	}
}
