// Stand-in for Unity IAP (UnityEngine.Purchasing): a local store that answers unpaid unless a test sets FakeStore.NextPurchaseSucceeds.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { ProductUnavailable, UserCancelled }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public class ProductDefinition
    {
        public string id { get; }
        public ProductType type { get; }
        public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public bool availableToPurchase { get; internal set; }
        public bool hasReceipt { get; internal set; }
    }

    public class ProductCollection
    {
        public Product[] all { get; internal set; }
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public interface IExtensionProvider { T GetExtension<T>(); }
    public interface IAppleExtensions { void RestoreTransactions(Action<bool> callback); }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> Products = new();
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            Products.Add(new Product { definition = new ProductDefinition(id, type), availableToPurchase = true });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// The listener is called before Initialize returns, whereas Unity IAP answers
        /// asynchronously.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.Products.Count == 0) listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
            else { var store = new FakeStore(listener, builder.Products.ToArray()); listener.OnInitialized(store, store); }
        }
    }

    // The store: a purchase fails as cancelled at once; only when a test has set NextPurchaseSucceeds does it go through (once).
    public class FakeStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        public static bool NextPurchaseSucceeds;
        private readonly IStoreListener listener;
        public ProductCollection products { get; }
        internal FakeStore(IStoreListener listener, Product[] all) { this.listener = listener; products = new ProductCollection { all = all }; }

        public void InitiatePurchase(string productId)
        {
            var product = products.WithID(productId);
            if (product == null) { listener.OnPurchaseFailed(null, PurchaseFailureReason.ProductUnavailable); return; }
            if (!NextPurchaseSucceeds) { listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled); return; }
            NextPurchaseSucceeds = false;
            product.hasReceipt = true;
            // The returned result is ignored, so Pending holds nothing back as it would in Unity
            // IAP.
            listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        public T GetExtension<T>() => this is T t ? t : default;
        /// <summary>
        /// Reports success at once and replays no purchases through ProcessPurchase, unlike Unity
        /// IAP's Apple restore.
        /// </summary>
        public void RestoreTransactions(Action<bool> callback) => callback(true);
    }

    public delegate void UnityNativePurchasingCallback(string subject, string payload, string receipt, string transactionId);

    public interface INativeStore
    {
        void RetrieveProducts(string json);
        void Purchase(string productJSON, string developerPayload);
        void FinishTransaction(string productJSON, string transactionId);
    }
}
