/*
 * Wraps Unity IAP behind two calls that report through callbacks. Initialize registers the product
 * list and a single Listener with UnityPurchasing. PurchaseProduct starts a buy once the store
 * controller has arrived. The Listener is the shared state: it keeps the controller from
 * OnInitialized, the init callback and the one pending purchase callback. ProcessPurchase or
 * OnPurchaseFailed hand their result to that callback and then clear it. Initialize must run
 * first; until a controller is stored, every purchase is answered with IAPNotInitialized.
 */
using System.Collections.Generic;
using UnityEngine.Purchasing;

namespace Belvovo.Services
{
    public class IAPProduct
    {
        public string productID { get; private set; }
        public ProductType productType { get; private set; }
        public IDs storeIDs { get; private set; }

        /// <summary>
        /// The setters are private, so this factory is the only way to fill a product from outside
        /// the class.
        /// </summary>
        public static IAPProduct Create(string productID, ProductType productType, IDs storeIDs)
        {
            return new IAPProduct { productID = productID, productType = productType, storeIDs = storeIDs };
        }
    }

    public class IAPFail
    {
        public IAPFail(string reason) { this.reason = reason; }
        public string reason { get; private set; }
        /// <summary>
        /// Any non-null failure converts to true, so "if (fail)" tests whether something failed.
        /// </summary>
        public static implicit operator bool(IAPFail fail) => fail != null;
    }

    /// <summary>
    /// The app's wrapper over Unity IAP: one store listener, one callback per call.
    /// </summary>
    public static class IAPManager
    {
        private static Listener cListener;

        /// <summary>
        /// True only after the store has called OnInitialized on the current listener; a failed
        /// initialization leaves it false.
        /// </summary>
        public static bool IsInitialized { get { return cListener != null && cListener.cController != null; } }

        public static void Initialize(DG_OnInitComplete callback, bool useFakeStore, List<IAPProduct> products)
        {
            var module = StandardPurchasingModule.Instance();
            module.useFakeStoreAlways = useFakeStore;

            var builder = ConfigurationBuilder.Instance(module);
            for (int i = 0; i < products.Count; i++)
                builder.AddProduct(products[i]);

            // A new listener makes IsInitialized false again until the store calls OnInitialized
            // on this one.
            cListener = new Listener { cInitCallback = callback };
            UnityPurchasing.Initialize(cListener, builder);
        }

        public static void PurchaseProduct(DG_OnIAPComplete callback, string productID)
        {
            if (!IsInitialized)
            {
                callback(null, new IAPFail("IAPNotInitialized"));
                return;
            }

            // One purchase at a time: a later call replaces the stored callback, and the next
            // result goes to that later caller.
            cListener.cPurchaseCallback = callback;
            cListener.cController.InitiatePurchase(productID);
        }

        private class Listener : IStoreListener
        {
            public IStoreController cController;
            public DG_OnInitComplete cInitCallback;
            public DG_OnIAPComplete cPurchaseCallback;

            public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
            {
                cController = controller;
                cInitCallback?.Invoke(true, null);
            }

            public void OnInitializeFailed(InitializationFailureReason error)
            {
                cInitCallback?.Invoke(false, new IAPFail(error.ToString()));
            }

            public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
            {
                Complete(new IAPSuccess(e.purchasedProduct), null);
                // Complete tells Unity IAP the app has handled the purchase, so the purchase is
                // not delivered again as pending.
                return PurchaseProcessingResult.Complete;
            }

            public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
            {
                Complete(null, new IAPFail(reason.ToString()));
            }

            private void Complete(IAPSuccess success, IAPFail fail)
            {
                // The callback is cleared before it runs. A callback that starts another purchase
                // therefore keeps its new callback, and a second result for the same purchase
                // finds null and is dropped.
                var callback = cPurchaseCallback;
                cPurchaseCallback = null;
                callback?.Invoke(success, fail);
            }
        }
    }
}
