// Stand-in for Unity IAP (UnityEngine.Purchasing): a billing service that answers unpaid. It
// initializes, and every purchase fails; nothing is ever bought here.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum PurchaseProcessingResult { Complete, Pending }

    /// <summary>A product's id on each store.</summary>
    public class IDs : Dictionary<string, string> { }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        public ProductType type { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public bool useFakeStoreAlways { get; set; }
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> products = new List<Product>();

        public static ConfigurationBuilder Instance(IPurchasingModule first) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type) { return AddProduct(id, type, null); }

        /// <summary>
        /// storeIDs is ignored in this stub; in Unity IAP it gives the product a different id on
        /// each named store.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            products.Add(new Product { definition = new ProductDefinition { id = id, type = type } });
            return this;
        }
    }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    public interface IExtensionProvider { }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // Calls OnInitialized at once, before Initialize returns, whereas Unity IAP reports
            // initialization later. Here the init callback in IAPManager therefore runs inside
            // IAPManager.Initialize.
            listener.OnInitialized(new UnpaidStore(listener, builder.products), new UnpaidStore(listener, builder.products));
        }

        /// <summary>The store: the payment is never made.</summary>
        sealed class UnpaidStore : IStoreController, IExtensionProvider
        {
            readonly IStoreListener listener;
            readonly List<Product> products;

            public UnpaidStore(IStoreListener listener, List<Product> products)
            {
                this.listener = listener;
                this.products = products;
            }

            public void InitiatePurchase(string productId)
            {
                Product p = products.Find(x => x.definition.id == productId);
                listener.OnPurchaseFailed(p, p == null ? PurchaseFailureReason.ProductUnavailable : PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}

namespace UnityEngine.Purchasing.Security { }
