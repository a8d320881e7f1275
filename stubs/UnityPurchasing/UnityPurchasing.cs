// Stand-in for Unity IAP (UnityEngine.Purchasing), a billing stand-in that answers unpaid:
// Initialize succeeds at the next frame with the configured products (available to purchase, no
// receipt, each at $0.99); every purchase ends in OnPurchaseFailed and a
// restore answers false. Only a test's own StandInStore.MarkPaid(id) makes the next purchase of that
// product paid: then ProcessPurchase gets it with a receipt. The project's own
// UnityEngine/Purchasing/DemoInventory.cs also lives in this namespace.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { NonConsumable }

    public enum InitializationFailureReason { }

    public enum PurchaseFailureReason { PaymentDeclined }

    public enum PurchaseProcessingResult { Complete }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        public string storeSpecificId { get; internal set; }
    }

    public class ProductMetadata
    {
        public decimal localizedPrice { get; internal set; }
        public string isoCurrencyCode { get; internal set; }
        public string localizedTitle { get; internal set; }
        public string localizedPriceString { get; internal set; }
    }

    public class Product
    {
        internal string receipt;

        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; internal set; }
        public bool availableToPurchase { get; internal set; }
        public bool hasReceipt { get { return receipt != null; } }
    }

    public class ProductCollection
    {
        internal readonly List<Product> list = new List<Product>();

        public Product[] all { get { return list.ToArray(); } }

        public Product WithID(string id) { return list.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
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

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition { id = id, storeSpecificId = id });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new StandInStore(listener);
            foreach (ProductDefinition d in builder.products)
            {
                // Every product gets the same metadata: 0.99 USD, "$0.99", and its own id as the
                // title. In Unity IAP these values come from the platform store.
                store.products.list.Add(new Product
                {
                    definition = d,
                    availableToPurchase = true,
                    metadata = new ProductMetadata
                    {
                        localizedPrice = 0.99m,
                        isoCurrencyCode = "USD",
                        localizedTitle = d.id,
                        localizedPriceString = "$0.99",
                    },
                });
            }
            StandInEngine.NextFrame(() => listener.OnInitialized(store, store));
        }
    }

    /// <summary>The store: controller and extensions in one.</summary>
    public class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        static readonly HashSet<string> paid = new HashSet<string>();

        /// <summary>For tests only: the next purchase of this product is paid.</summary>
        public static void MarkPaid(string productId) { paid.Add(productId); }

        readonly IStoreListener listener;

        internal StandInStore(IStoreListener listener) { this.listener = listener; }

        public ProductCollection products { get; } = new ProductCollection();

        public void InitiatePurchase(Product product)
        {
            StandInEngine.NextFrame(() =>
            {
                // A purchase succeeds only if MarkPaid was called for that id first, and Remove
                // uses up the mark. Otherwise it is declined with PaymentDeclined. Unity IAP would
                // instead hand the purchase to the platform's billing flow.
                if (!paid.Remove(product.definition.id))
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                product.receipt = "{\"Store\":\"StandInStore\",\"TransactionID\":\"" + Guid.NewGuid().ToString("N") + "\"}";
                listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
            });
        }

        public T GetExtension<T>() where T : IStoreExtension { return this is T t ? t : default(T); }

        /// <summary>
        /// The restore always reports false, one frame later. Unity IAP passes on the result of the
        /// platform's restore.
        /// </summary>
        public void RestoreTransactions(Action<bool> callback) { StandInEngine.NextFrame(() => callback(false)); }
    }
}

namespace UnityEngine.Purchasing.Security
{
    /// <summary>Receipt validation is not part of the stand-in; the project only imports this namespace.</summary>
    public class IAPSecurityException : Exception { }
}
