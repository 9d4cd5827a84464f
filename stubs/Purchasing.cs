// Billing stand-in for Unity IAP (UnityEngine.Purchasing): it initialises the listener with the products
// the builder defines and answers every purchase unpaid (PaymentDeclined). Only a test's own call to
// StandInStore.PayForTest makes it pay, and then it hands the purchase to ProcessPurchase.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ProductUnavailable, UserCancelled, PaymentDeclined, Unknown }
    public enum PurchaseProcessingResult { Complete, Pending }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public class IDs : IEnumerable
    {
        internal readonly Dictionary<string, string> byStore = new Dictionary<string, string>();
        public void Add(string id, params string[] stores) { foreach (var s in stores) byStore[s] = id; }
        public IEnumerator GetEnumerator() => byStore.GetEnumerator();
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> products = new List<Product>();
        public static ConfigurationBuilder Instance(IPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            storeIDs.byStore.TryGetValue(GooglePlay.Name, out var storeId);
            products.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = storeId ?? id, type = type } });
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        public string storeSpecificId { get; internal set; }
        public ProductType type { get; internal set; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; } = new ProductMetadata { localizedPriceString = StandInStore.LocalizedPrice };
        /// <summary>
        /// This stub always answers true, unlike Unity IAP, where a product the store does not
        /// offer is false.
        /// </summary>
        public bool availableToPurchase => true;
    }

    public class ProductCollection
    {
        public Product[] all { get; internal set; }
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new StandInStore(listener, builder.products);
            // Here OnInitialized is called before Initialize returns; Unity IAP calls it later,
            // once the store answers.
            listener.OnInitialized(store, store);
        }
    }

    /// <summary>The store's side: no payment is ever taken, so a purchase fails unless a test pays.</summary>
    public sealed class StandInStore : IStoreController, IExtensionProvider
    {
        public static string LocalizedPrice = "0.99 USD";
        private static bool _paysForTest;
        private static string _deliveredForTest;
        private readonly IStoreListener _listener;

        internal StandInStore(IStoreListener listener, List<Product> products)
        {
            _listener = listener;
            this.products = new ProductCollection { all = products.ToArray() };
        }

        /// <summary>For a test's own call only: the next purchase is paid (and delivers that product, if named).</summary>
        public static void PayForTest(string deliveredProductId = null)
        {
            _paysForTest = true;
            _deliveredForTest = deliveredProductId;
        }

        public ProductCollection products { get; }

        public void InitiatePurchase(Product product)
        {
            bool paid = _paysForTest;
            _paysForTest = false;
            if (paid && _deliveredForTest != null)
                product = new Product { definition = new ProductDefinition { id = _deliveredForTest, storeSpecificId = _deliveredForTest } };
            // ProcessPurchase's result is ignored here; Unity IAP delivers a Pending purchase
            // again until it is confirmed.
            if (paid) _listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
            else _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }

        public T GetExtension<T>() where T : IStoreExtension => default(T);
    }
}
