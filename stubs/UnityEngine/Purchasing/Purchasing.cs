// Stand-in for Unity IAP (UnityEngine.Purchasing): a Google Play-like store; purchases answer unpaid unless a test sets StandardPurchasingModule.Paid.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }
    public enum PurchaseProcessingResult { Pending }
    public enum PurchaseFailureReason { UserCancelled }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum FakeStoreUIMode { StandardUser }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IStoreExtension { }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
    public interface IAppleExtensions : IStoreExtension { void RegisterPurchaseDeferredListener(Action<Product> callback); }
    public interface IStoreConfiguration { }
    public interface IMicrosoftConfiguration : IStoreConfiguration { bool useMockBillingSystem { get; set; } }

    public class IDs : IEnumerable
    {
        internal readonly Dictionary<string, string> byStore = new Dictionary<string, string>();
        public void Add(string id, string store) { byStore[store] = id; }
        IEnumerator IEnumerable.GetEnumerator() { return byStore.GetEnumerator(); }
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        public string storeSpecificId { get; internal set; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; }
        public string localizedTitle { get; internal set; }
        public string localizedDescription { get; internal set; }
        public string isoCurrencyCode { get; internal set; }
        public decimal localizedPrice { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; internal set; }
        /// <summary>
        /// Every product is reported as purchasable here. In Unity IAP this reflects whether the
        /// store actually offers the product.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }
    }

    public class ProductCollection
    {
        public Product[] all { get; internal set; }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    public class StandardPurchasingModule
    {
        /// <summary>Tests only: when on, the store charges and sends ProcessPurchase with a receipt.</summary>
        public static bool Paid;
        public FakeStoreUIMode useFakeStoreUIMode;
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder : IMicrosoftConfiguration
    {
        internal readonly List<Product> products = new List<Product>();
        public bool useMockBillingSystem { get; set; }

        /// <summary>
        /// The module argument is ignored, and a fresh empty builder is returned.
        /// </summary>
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }
        public T Configure<T>() where T : IStoreConfiguration { return (T)(IStoreConfiguration)this; }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            products.Add(new Product
            {
                definition = new ProductDefinition { id = id, storeSpecificId = storeIDs.byStore.TryGetValue(Store.Name, out var s) ? s : id },
                metadata = new ProductMetadata { localizedPriceString = "", localizedTitle = id, localizedDescription = "", isoCurrencyCode = "" }
            });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store { listener = listener, products = new ProductCollection { all = builder.products.ToArray() } };
            PluginRunner.Later(() =>
            {
                if (store.products.all.Length == 0) listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                else listener.OnInitialized(store, store);
            });
        }
    }

    class Store : IStoreController, IExtensionProvider, IAppleExtensions
    {
        internal const string Name = "GooglePlay";
        static readonly JsonSerializerOptions plain = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        internal IStoreListener listener;
        public ProductCollection products { get; internal set; }

        public T GetExtension<T>() where T : IStoreExtension { return (T)(IStoreExtension)this; }
        public void RegisterPurchaseDeferredListener(Action<Product> callback) { }

        public void InitiatePurchase(Product product)
        {
            Console.WriteLine("[IAP] purchase " + product.definition.storeSpecificId + (StandardPurchasingModule.Paid ? " (paid)" : " (unpaid)"));
            PluginRunner.Later(() =>
            {
                if (!StandardPurchasingModule.Paid) { listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled); return; }
                product.transactionID = "GPA." + Guid.NewGuid().ToString("D");
                string purchase = JsonSerializer.Serialize(new { orderId = product.transactionID, productId = product.definition.storeSpecificId, purchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), purchaseState = 0 }, plain);
                product.receipt = JsonSerializer.Serialize(new { Store = Name, TransactionID = product.transactionID, Payload = JsonSerializer.Serialize(new { json = purchase }, plain) }, plain);
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            });
        }

        /// <summary>
        /// Confirming only logs a line here. Real Unity IAP completes, consumes or acknowledges the
        /// pending transaction with the store.
        /// </summary>
        public void ConfirmPendingPurchase(Product product) { Console.WriteLine("[IAP] confirmed " + product.transactionID); }
    }
}
