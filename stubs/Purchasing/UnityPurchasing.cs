// Stand-in for Unity IAP (billing). It initialises with the products it was given and answers every purchase
// unpaid (OnPurchaseFailed, PaymentDeclined). Only a test's own call to StandInStore.PayNextPurchase() makes the
// next purchase answer paid. Product titles, descriptions and prices come from Resources/IAPProductCatalog.json
// when the project ships one, as Unity IAP's catalogue does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IPurchasingModule { }
    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
    public interface IGooglePlayStoreExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void InitiatePurchase(string productId);
        void ConfirmPendingPurchase(Product product);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
        public static StandardPurchasingModule Instance() { return instance; }
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type) { this.id = id; storeSpecificId = id; this.type = type; }
        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; } = "";
        public string localizedTitle { get; internal set; } = "";
        public string localizedDescription { get; internal set; } = "";
        public decimal localizedPrice { get; internal set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata) { this.definition = definition; this.metadata = metadata; }
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        public bool availableToPurchase { get { return true; } }
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }
    }

    public class ProductCollection
    {
        readonly Product[] products;
        internal ProductCollection(Product[] products) { this.products = products; }
        public Product[] all { get { return products; } }
        public Product WithID(string id) { return products.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
        public Product purchasedProduct { get; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }
        public ConfigurationBuilder AddProduct(string id, ProductType type) { definitions.Add(new ProductDefinition(id, type)); return this; }
        public HashSet<ProductDefinition> products { get { return new HashSet<ProductDefinition>(definitions); } }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.definitions.Count == 0) { listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable); return; }
            StandInStore store = new StandInStore(listener, builder.definitions);
            StandInStore.current = store;
            listener.OnInitialized(store, store);
        }
    }

    public class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions, IGooglePlayStoreExtensions
    {
        internal static StandInStore current;
        static int paidPurchases;
        readonly IStoreListener listener;
        public ProductCollection products { get; }
        // the ids of every purchase asked for, paid or not
        public static readonly List<string> requested = new List<string>();

        // For tests only: the next purchase is answered paid.
        public static void PayNextPurchase() { paidPurchases++; }

        internal StandInStore(IStoreListener listener, List<ProductDefinition> definitions)
        {
            this.listener = listener;
            JObject catalog = LoadCatalog();
            products = new ProductCollection(definitions.Select(d => new Product(d, Metadata(catalog, d.id))).ToArray());
        }

        static JObject LoadCatalog()
        {
            string file = Path.Combine(Resources.Root, "IAPProductCatalog.json");
            return File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : new JObject();
        }

        static ProductMetadata Metadata(JObject catalog, string id)
        {
            JObject item = (catalog["products"] as JArray)?.OfType<JObject>().FirstOrDefault(p => (string)p["id"] == id);
            if (item == null) return new ProductMetadata { localizedTitle = id, localizedPriceString = "--" };
            decimal price = (decimal?)item["price"] ?? 0m;
            return new ProductMetadata { localizedTitle = (string)item["title"] ?? id, localizedDescription = (string)item["description"] ?? "", localizedPrice = price, localizedPriceString = "$" + price.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) };
        }

        public void InitiatePurchase(string productId) { InitiatePurchase(products.WithID(productId)); }
        public void InitiatePurchase(Product product)
        {
            if (product == null) return;
            requested.Add(product.definition.id);
            if (paidPurchases > 0)
            {
                paidPurchases--;
                product.transactionID = Guid.NewGuid().ToString();
                product.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + product.transactionID + "\"}";
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            }
            else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }
        public void ConfirmPendingPurchase(Product product) { }
        public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }
        // nothing was ever paid through the stand-in, so there is nothing to restore
        public void RestoreTransactions(Action<bool> callback) { callback?.Invoke(true); }
    }
}
