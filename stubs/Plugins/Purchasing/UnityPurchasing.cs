// Stand-in for Unity In-App Purchasing with a store that answers unpaid: Initialize answers OnInitialized,
// on a later frame, with the added products; InitiatePurchase answers OnPurchaseFailed(PaymentDeclined).
// Only a test's own call to StandInStore.Pay makes the store pay (then ProcessPurchase).
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum PurchaseProcessingResult { Complete, Pending }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid,
        UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        public string storeSpecificId { get; internal set; }
        public ProductType type { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public bool availableToPurchase { get; internal set; }
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();

        public Product WithID(string id) { return all.Find(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        /// <summary>
        /// Returns a new module on every call, where Unity IAP's Instance returns one shared
        /// module.
        /// </summary>
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly ProductCollection products = new ProductCollection();

        /// <summary>
        /// Both module arguments are ignored and a fresh builder is returned, unlike Unity IAP,
        /// whose builder is set up from the modules it is given.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            var definition = new ProductDefinition { id = id, storeSpecificId = id, type = type };
            // Every added product is marked available to purchase, whereas Unity IAP sets this
            // from the store's answer.
            products.all.Add(new Product { definition = definition, availableToPurchase = true });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new StandInStore(listener, builder.products);
            Host.Later(() => listener.OnInitialized(store, store));
        }
    }

    /// <summary>The store: it declines every purchase the app starts.</summary>
    public class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        private static StandInStore current;
        private readonly IStoreListener listener;

        internal StandInStore(IStoreListener listener, ProductCollection products)
        {
            this.listener = listener;
            this.products = products;
            current = this;
        }

        public ProductCollection products { get; private set; }

        public void InitiatePurchase(Product product) { listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); }

        public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }

        /// <summary>Nothing was bought with this store, so there is nothing to restore.</summary>
        public void RestoreTransactions(Action<bool> callback) { callback(true); }

        /// <summary>For tests only: the store pays for the product, as if its payment went through.</summary>
        public static PurchaseProcessingResult Pay(string productId)
        {
            return current.listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = current.products.WithID(productId) });
        }
    }
}

namespace UnityEngine.Purchasing.Security
{
    /// <summary>Named by IAPManager's usings only.</summary>
    public class IAPSecurityException : Exception { }
}
