// Stands in for Unity IAP's store (UnityEngine.Purchasing): lists the configured products at $0.99 USD; every purchase answers unpaid unless a test sets StandardPurchasingModule.AnswerPaid.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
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
        void InitiatePurchase(string productId);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IGooglePlayConfiguration : IStoreConfiguration
    {
        void SetPublicKey(string key);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        /// <summary>Stand-in only, for tests: when true, InitiatePurchase answers paid (ProcessPurchase with a receipt). Nothing in the game or the start sets it.</summary>
        public static bool AnswerPaid;

        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public T Configure<T>() where T : IStoreConfiguration
        {
            return (T)(IStoreConfiguration)new GooglePlayConfiguration();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id, type));
            return this;
        }

        class GooglePlayConfiguration : IGooglePlayConfiguration
        {
            public void SetPublicKey(string key)
            {
            }
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>Answers the listener on the next frame: OnInitialized with the builder's products, or OnInitializeFailed when there are none.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new LocalStore(listener, builder.products.Select(d => new Product(d, new ProductMetadata(0.99m, "USD"))).ToArray());
            LocalStore.Later(() =>
            {
                if (store.products.all.Length == 0)
                {
                    listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                }
                else
                {
                    listener.OnInitialized(store, store);
                }
            });
        }
    }

    class LocalStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        readonly IStoreListener listener;
        int transactions;

        internal LocalStore(IStoreListener listener, Product[] products)
        {
            this.listener = listener;
            this.products = new ProductCollection(products);
        }

        public ProductCollection products { get; }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return (T)(IStoreExtension)this;
        }

        /// <summary>Nothing was ever bought, so nothing is restored; the request itself succeeds.</summary>
        public void RestoreTransactions(Action<bool> callback)
        {
            Later(() => callback(true));
        }

        public void InitiatePurchase(string productId)
        {
            Product known = products.WithID(productId);
            Product product = known ?? new Product(new ProductDefinition(productId, ProductType.Consumable), new ProductMetadata(0m, "USD"));
            Later(() =>
            {
                if (known == null || !StandardPurchasingModule.AnswerPaid)
                {
                    Debug.Log("IAP stand-in: purchase of " + productId + " answered unpaid");
                    listener.OnPurchaseFailed(product, known == null ? PurchaseFailureReason.ProductUnavailable : PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                product.transactionID = "GPA.standin." + ++transactions;
                string purchase = JsonConvert.SerializeObject(new { orderId = product.transactionID, packageName = Application.identifier, productId, purchaseState = 0 });
                string payload = JsonConvert.SerializeObject(new UnityChannelPurchaseReceipt { json = purchase, signature = string.Empty });
                product.receipt = JsonConvert.SerializeObject(new UnifiedReceipt { Store = "GooglePlay", TransactionID = product.transactionID, Payload = payload });
                Debug.Log("IAP stand-in: purchase of " + productId + " answered paid (AnswerPaid is set)");
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            });
        }

        /// <summary>The store answers through the native side, so listeners hear back on a later frame.</summary>
        internal static void Later(Action action)
        {
            Action handler = null;
            handler = () =>
            {
                Engine.FrameUpdate -= handler;
                action();
            };
            Engine.FrameUpdate += handler;
        }
    }
}
