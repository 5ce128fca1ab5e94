// Stand-in for Unity IAP's store configuration: the products a game registers before initializing.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public interface IPurchasingModule
	{
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		private StandardPurchasingModule()
		{
		}

		public static StandardPurchasingModule Instance()
		{
			return new StandardPurchasingModule();
		}
	}

	public class GooglePlay
	{
		public const string Name = "GooglePlay";
	}

	/// <summary>
	/// A product's id in each store, as store name and id pairs.
	/// </summary>
	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		private readonly List<KeyValuePair<string, string>> storeIds = new List<KeyValuePair<string, string>>();

		public void Add(string id, params string[] stores)
		{
			foreach (string store in stores)
			{
				storeIds.Add(new KeyValuePair<string, string>(store, id));
			}
		}

		public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
		{
			return storeIds.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	public class ConfigurationBuilder
	{
		internal readonly List<Product> Products = new List<Product>();

		private ConfigurationBuilder()
		{
		}

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			return new ConfigurationBuilder();
		}

		/// <summary>
		/// Type and store ids are dropped here, so each product keeps only its id; Unity IAP
		/// records both in the product's definition.
		/// </summary>
		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			Products.Add(new Product(id));
			return this;
		}
	}
}
