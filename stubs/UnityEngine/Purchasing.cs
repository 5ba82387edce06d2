// Stand-in for Unity IAP (UnityEngine.Purchasing, .Security, .Extension): initialises with the
// products the code configures; every purchase answers unpaid (OnPurchaseFailed). Only a test's own
// call (UnityPurchasing.AnswerPaidInTests) switches it to paid. The tangles hold no key.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule { }
}

namespace UnityEngine.Purchasing.Security
{
    public static class GooglePlayTangle { public static byte[] Data() { return new byte[0]; } }
    public static class AppleTangle { public static byte[] Data() { return new byte[0]; } }
    public interface IPurchaseReceipt { string productID { get; } }
    public class IAPSecurityException : Exception { }
    public class CrossPlatformValidator
    {
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }
        /// <summary>
        /// Every receipt fails with IAPSecurityException, unlike Unity IAP, which returns the
        /// parsed receipts when one is valid.
        /// </summary>
        public IPurchaseReceipt[] Validate(string unityIAPReceipt) { throw new IAPSecurityException(); }
    }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum PurchaseProcessingResult { Complete, Pending }

    public class ProductDefinition { public string id { get; internal set; } public ProductType type { get; internal set; } }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        /// <summary>
        /// Always true here, whatever the product, unlike Unity IAP, which reports what the store
        /// offers.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();
        public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs { public Product purchasedProduct { get; internal set; } }

    public interface IStoreController { ProductCollection products { get; } void InitiatePurchase(Product product); }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension { void RegisterPurchaseDeferredListener(Action<Product> callback); }
    public interface IStoreConfiguration { }
    public interface IGooglePlayConfiguration : IStoreConfiguration { void SetPublicKey(string key); }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly ProductCollection products = new ProductCollection();
        class Config : IGooglePlayConfiguration { public void SetPublicKey(string key) { } }
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }
        public T Configure<T>() where T : IStoreConfiguration { return (T)(object)new Config(); }
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.all.Add(new Product { definition = new ProductDefinition { id = id, type = type } });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        static bool paid;
        static UnityPurchasing() { EngineLoop.Unloaded += () => paid = false; }

        /// <summary>For tests only: the store answers the next purchases as paid.</summary>
        public static void AnswerPaidInTests(bool value) { paid = value; }

        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            internal IStoreListener listener;
            public ProductCollection products { get; internal set; }
            public void InitiatePurchase(Product product)
            {
                Console.WriteLine("[billing] purchase " + product.definition.id + (paid ? ": paid" : ": unpaid"));
                if (!paid) { listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); return; }
                product.receipt = "{\"Store\":\"test\",\"Payload\":\"\"}";
                listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
            }
            public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }
            /// <summary>
            /// The callback is dropped, so deferred purchases are never reported.
            /// </summary>
            public void RegisterPurchaseDeferredListener(Action<Product> callback) { }
        }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store { listener = listener, products = builder.products };
            // OnInitialized is called at once, before Initialize returns, and OnInitializeFailed
            // never, unlike Unity IAP, which answers later once the store replies.
            listener.OnInitialized(store, store);
        }
    }
}
