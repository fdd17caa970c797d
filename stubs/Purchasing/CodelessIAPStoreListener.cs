// Stand-in for Unity IAP (UnityEngine.Purchasing): the store, with products from Resources/IAPProductCatalog.json; no purchase is ever paid.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace UnityEngine.Purchasing
{
    public class CodelessIAPStoreListener
    {
        public static bool initializationComplete;

        private static CodelessIAPStoreListener instance;
        private static readonly List<IAPListener> listeners = new List<IAPListener>();

        static CodelessIAPStoreListener()
        {
            EngineLoop.Resetting += () =>
            {
                instance = null;
                initializationComplete = false;
                listeners.Clear();
            };
        }

        /// <summary>Created by the first listener or caller; the store is ready on a later frame.</summary>
        public static CodelessIAPStoreListener Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new CodelessIAPStoreListener();
                    EngineLoop.NextFrame(instance.Initialize);
                }
                return instance;
            }
        }

        public IStoreController StoreController { get; private set; }
        public IExtensionProvider ExtensionProvider { get; private set; }

        private void Initialize()
        {
            // The catalog is read as a JSON file under the program's folder, where Unity IAP loads
            // IAPProductCatalog as a Resources asset.
            string path = Path.Combine(AppContext.BaseDirectory, "Resources", "IAPProductCatalog.json");
            Product[] products = JObject.Parse(File.ReadAllText(path))["products"]
                .Select(p => new Product(
                    new ProductDefinition((string)p["id"], (string)p["storeSpecificId"]),
                    new ProductMetadata((decimal)p["localizedPrice"])))
                .ToArray();
            Store store = new Store { products = new ProductCollection(products) };
            StoreController = store;
            ExtensionProvider = store;
            initializationComplete = true;
        }

        internal void AddListener(IAPListener listener) => listeners.Add(listener);

        internal static void RemoveListener(IAPListener listener) => listeners.Remove(listener);

        /// <summary>Asks for a purchase; on a later frame the listeners hear that it was not paid.</summary>
        public void InitiatePurchase(string productID)
        {
            Product product = StoreController?.products.WithID(productID);
            // Once the store is up and the product is in the catalog, the reason is always
            // PaymentDeclined, where Unity IAP would pass the purchase to the platform store.
            PurchaseFailureReason reason = StoreController == null ? PurchaseFailureReason.PurchasingUnavailable
                : product == null ? PurchaseFailureReason.ProductUnavailable : PurchaseFailureReason.PaymentDeclined;
            product = product ?? new Product(new ProductDefinition(productID, productID), new ProductMetadata(0m));
            EngineLoop.NextFrame(() => listeners.ToList().ForEach(listener => listener.onPurchaseFailed.Invoke(product, reason)));
        }

        /// <summary>For tests only: reports a purchase of the catalog product as paid to the listeners.</summary>
        public void CompletePurchaseForTest(string productID)
        {
            Product product = StoreController.products.WithID(productID);
            listeners.ToList().ForEach(listener => listener.onPurchaseComplete.Invoke(product));
        }

        private class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            public ProductCollection products { get; set; }

            public T GetExtension<T>() => this is T extension ? extension : default(T);

            /// <summary>Restoring is refused on this platform.</summary>
            public void RestoreTransactions(Action<bool> callback) => EngineLoop.NextFrame(() => callback(false));
        }
    }
}
