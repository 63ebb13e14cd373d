// Stands in for Unity IAP's store (UnityEngine.Purchasing): lists the configured products that its catalogue (catalogue.json beside this file) prices, each at its own price; nothing can be bought through it.
using System;
using System.Collections.Generic;
using System.IO;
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
        /// <summary>
        /// Answers the listener on the next frame: OnInitialized with the builder's products that the catalogue prices (product id -&gt;
        /// price in its currency), or OnInitializeFailed when there are none.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            string file = Path.Combine(Path.GetDirectoryName(Application.dataPath), "stubs", "Purchasing", "catalogue.json");
            var catalogue = JsonConvert.DeserializeObject<Catalogue>(File.ReadAllText(file));
            var store = new LocalStore(builder.products.Where(d => catalogue.prices.ContainsKey(d.id))
                .Select(d => new Product(d, new ProductMetadata(catalogue.prices[d.id], catalogue.currency))).ToArray());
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

        class Catalogue
        {
            public string currency;
            public Dictionary<string, decimal> prices;
        }
    }

    class LocalStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        internal LocalStore(Product[] products)
        {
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
