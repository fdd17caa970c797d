/*
 * Bridges Unity's codeless IAP to the game's promise-based catalog. Init registers purchase
 * callbacks and starts a coroutine that waits for CodelessIAPStoreListener to finish initializing,
 * then resolves with the store's products as CatalogIAPItem entries and sets isInit. Completed
 * purchases are forwarded by product ID to the static ProcessPurchaseEvent, while failures are
 * only logged. RestorePurchases wraps Apple's transaction restore in a promise and rejects on
 * other platforms.
 */
using RSG;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPSystem : IAPListener {
    public delegate void ProcessPurchaseEventHandler(string iapItemID);
    /// <summary>
    /// Starts with an empty handler, so raising the event with no subscribers still works.
    /// </summary>
    public static event ProcessPurchaseEventHandler ProcessPurchaseEvent = (iapItemID) => { };

    public bool isInit;

    private Promise<List<CatalogIAPItem>> initPromise;

    private static IAPSystem instance;

    public static IAPSystem Instance {
        get {
            if (instance == null) {
                // Looked up in the scene on first access and cached; FindObjectOfType yields null
                // when no IAPSystem exists.
                instance = FindObjectOfType(typeof(IAPSystem)) as IAPSystem;
            }

            return instance;
        }
    }

    /// <summary>
    /// Each call replaces initPromise, and the returned promise stays pending until the store
    /// listener reports initialization complete.
    /// </summary>
    public Promise<List<CatalogIAPItem>> Init() {
        onPurchaseComplete.AddListener(OnPurchaseCompleteCallback);
        onPurchaseFailed.AddListener(OnPurchaseFailedCallback);

        initPromise = new Promise<List<CatalogIAPItem>>();

        StartCoroutine(InitRoutine());

        return initPromise;
    }

    private void OnDestroy() {
        onPurchaseComplete.RemoveListener(OnPurchaseCompleteCallback);
        onPurchaseFailed.RemoveListener(OnPurchaseFailedCallback);
    }

    public void OnPurchaseCompleteCallback(Product product) {
        Debug.LogWarning("args.purchasedProduct.definition.id " + product.definition.id);
        ProcessPurchaseEvent(product.definition.id);
    }

    public void OnPurchaseFailedCallback(Product product, PurchaseFailureReason failureReason) {
        Debug.Log(
            string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
                        product.definition.storeSpecificId, failureReason));
    }

    public Promise<string> RestorePurchases() {
        Promise<string> promise = new Promise<string>();
        
        // Restore is attempted only on iPhone and macOS players; every other platform gets a
        // rejected promise.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer) {
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = CodelessIAPStoreListener.Instance.ExtensionProvider.GetExtension<IAppleExtensions>();

            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                promise.Resolve("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        } else {
            promise.Reject(new System.Exception("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform));
        }

        return promise;
    }

    private IEnumerator InitRoutine()
    {
        // Polls every 0.1 seconds with no timeout, so the promise stays pending for as long as
        // initialization does not complete.
        while (!CodelessIAPStoreListener.initializationComplete) {
            yield return new WaitForSeconds(.1f);
        }

        initPromise.Resolve(CatalogIAPItemFromUnityProduct(CodelessIAPStoreListener.Instance.StoreController.products.all.ToList()));
        this.isInit = true;
    }
    
    private List<CatalogIAPItem> CatalogIAPItemFromUnityProduct (List<Product> products)
    {
        List<CatalogIAPItem> catalogIAPItems = new List<CatalogIAPItem>();

        products.ForEach(product => {
            CatalogIAPItem item = new CatalogIAPItem(product.definition.id, ItemClass.IAPItem);
            // The localized price becomes whole hundredths, truncated by the int cast: 4.99 gives
            // 499, and 4.999 also gives 499. The code is always RM, whatever the store's currency.
            item.storePrice = new Currency(CurrencyCode.RM, (int)(product.metadata.localizedPrice * 100));

            catalogIAPItems.Add(item);
        });

        return catalogIAPItems;
    }
}
