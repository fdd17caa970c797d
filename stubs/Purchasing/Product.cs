// Stand-in for Unity IAP (UnityEngine.Purchasing): products of the store's catalog.
using System;
using System.Linq;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Only three of Unity IAP's failure reasons exist in this stub; the real enum also has others,
    /// such as UserCancelled, DuplicateTransaction and Unknown.
    /// </summary>
    public enum PurchaseFailureReason { PurchasingUnavailable, ProductUnavailable, PaymentDeclined }

    public class ProductDefinition
    {
        public string id { get; }
        public string storeSpecificId { get; }

        public ProductDefinition(string id, string storeSpecificId)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId ?? id;
        }
    }

    public class ProductMetadata
    {
        public decimal localizedPrice { get; }

        public ProductMetadata(decimal localizedPrice) { this.localizedPrice = localizedPrice; }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }

        public Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
        }
    }

    public class ProductCollection
    {
        public Product[] all { get; }

        public ProductCollection(Product[] all) { this.all = all; }

        public Product WithID(string id) => all.FirstOrDefault(product => product.definition.id == id);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }

    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
    }
}
