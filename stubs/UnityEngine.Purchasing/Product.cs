// Stand-in for Unity IAP's products and the enums and event data that come with them.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable
	}

	public enum InitializationFailureReason
	{
	}

	public enum PurchaseFailureReason
	{
		PaymentDeclined,
		UserCancelled
	}

	public enum PurchaseProcessingResult
	{
		Complete,
		Pending
	}

	public class ProductDefinition
	{
		internal ProductDefinition(string id)
		{
			this.id = id;
		}

		public string id { get; private set; }
	}

	public class ProductMetadata
	{
		internal ProductMetadata(string localizedPriceString)
		{
			this.localizedPriceString = localizedPriceString;
		}

		public string localizedPriceString { get; private set; }
	}

	/// <summary>
	/// Every product is for sale at the same placeholder price.
	/// </summary>
	public class Product
	{
		internal Product(string id)
		{
			definition = new ProductDefinition(id);
			metadata = new ProductMetadata("US$ 0.99");
		}

		public bool availableToPurchase
		{
			// This is always true in this stub, whereas in Unity IAP it depends on the store
			// reporting the product as purchasable.
			get { return true; }
		}

		public ProductDefinition definition { get; private set; }

		public ProductMetadata metadata { get; private set; }
	}

	public class ProductCollection
	{
		private readonly List<Product> products;

		internal ProductCollection(List<Product> products)
		{
			this.products = products;
		}

		public Product WithID(string id)
		{
			return products.Find(product => product.definition.id == id);
		}
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}

		public Product purchasedProduct { get; private set; }
	}
}
