// Stand-in for Unity IAP's billing: initialization lists the products and every purchase is declined, unpaid.
namespace UnityEngine.Purchasing
{
	public interface IExtensionProvider
	{
	}

	public interface IStoreController
	{
		ProductCollection products { get; }

		void InitiatePurchase(Product product);
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);

		void OnInitializeFailed(InitializationFailureReason error);

		void OnPurchaseFailed(Product i, PurchaseFailureReason p);

		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			StoreStandIn store = new StoreStandIn(listener, new ProductCollection(builder.Products));
			StoreStandIn.Current = store;
			listener.OnInitialized(store, store);
		}
	}

	/// <summary>
	/// The store the last UnityPurchasing.Initialize set up. No payment is ever taken, so every
	/// purchase fails with PaymentDeclined.
	/// </summary>
	public class StoreStandIn : IStoreController, IExtensionProvider
	{
		internal static StoreStandIn Current;

		private readonly IStoreListener listener;

		internal StoreStandIn(IStoreListener listener, ProductCollection products)
		{
			this.listener = listener;
			this.products = products;
		}

		public ProductCollection products { get; private set; }

		public void InitiatePurchase(Product product)
		{
			listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
		}

		/// <summary>
		/// For tests only: delivers a paid purchase of the product to the listener of the last
		/// initialized store, as the store would once the payment went through.
		/// </summary>
		public static PurchaseProcessingResult CompletePurchaseForTest(string productId)
		{
			Product product = Current.products.WithID(productId) ?? new Product(productId);
			return Current.listener.ProcessPurchase(new PurchaseEventArgs(product));
		}
	}
}
