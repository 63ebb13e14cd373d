// Stands in for Unity IAP's product types (UnityEngine.Purchasing): products, their metadata, purchase arguments and the unified receipt.
using System;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete }
    public enum InitializationFailureReason { NoProductsAvailable }
    public enum PurchaseFailureReason { }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            storeSpecificId = id;
            this.type = type;
        }

        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }
    }

    public class ProductMetadata
    {
        public ProductMetadata(decimal price, string currency)
        {
            localizedPrice = price;
            isoCurrencyCode = currency;
            // Always a dollar sign and two decimals, whatever the currency; Unity IAP uses the
            // store's localized string.
            localizedPriceString = "$" + price.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
        }

        public decimal localizedPrice { get; }
        public string localizedPriceString { get; }
        public string isoCurrencyCode { get; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
        }

        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        /// <summary>
        /// Never set, so hasReceipt is always false; in Unity IAP a bought product carries its
        /// receipt.
        /// </summary>
        public string receipt { get; }
        public string transactionID { get; }
        public bool hasReceipt { get { return !string.IsNullOrEmpty(receipt); } }
    }

    public class ProductCollection
    {
        internal ProductCollection(Product[] products)
        {
            all = products;
        }

        public Product[] all { get; }

        public Product WithID(string id)
        {
            return all.FirstOrDefault(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }
    }

    /// <summary>The receipt wrapper Unity IAP puts on a product (read with JsonUtility).</summary>
    [Serializable]
    public class UnifiedReceipt
    {
        public string Store;
        public string TransactionID;
        public string Payload;
    }

    /// <summary>The store payload inside a UnifiedReceipt: the purchase data and its signature.</summary>
    [Serializable]
    public class UnityChannelPurchaseReceipt
    {
        public string json;
        public string signature;
    }
}
