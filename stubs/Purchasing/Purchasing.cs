// Stand-in for the in-app store API (UnityEngine.Purchasing) and its reset hook: answers a frame later, pays only when a test asks.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        NonConsumable
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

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
        T GetExtension<T>();
    }

    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public class ProductDefinition
    {
        public string id;
    }

    public class ProductMetadata
    {
        public string localizedPriceString;
    }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata;
    }

    public class ProductCollection
    {
        public Product[] all;
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> m_Products = new List<Product>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        /// <summary>
        /// The product type is ignored in this stub.
        /// </summary>
        public void AddProduct(string id, ProductType type)
        {
            // Each product gets the same fixed price string here, while the store fills
            // localizedPriceString from the platform's listing of the product.
            m_Products.Add(new Product { definition = new ProductDefinition { id = id }, metadata = new ProductMetadata { localizedPriceString = "$0.99" } });
        }
    }

    public static class UnityPurchasing
    {
        static bool s_PayNext;

        // Only a test calls this: the next InitiatePurchase is paid (ProcessPurchase runs instead of OnPurchaseFailed).
        public static void PayNextPurchaseForTests()
        {
            s_PayNext = true;
        }

        internal static bool TakePayment()
        {
            bool pay = s_PayNext;
            s_PayNext = false;
            return pay;
        }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Store store = new Store { m_Listener = listener, products = new ProductCollection { all = builder.m_Products.ToArray() } };
            StandInPlayer.Later(() => listener.OnInitialized(store, store));
        }
    }

    // The controller, extension provider and store-specific extension in one.
    class Store : IStoreController, IExtensionProvider, IAppleExtensions
    {
        internal IStoreListener m_Listener;

        public ProductCollection products { get; set; }

        public void InitiatePurchase(string productId)
        {
            StandInPlayer.Print("[store] purchase " + productId);
            Product product = Array.Find(products.all, p => p.definition.id == productId);
            bool pay = UnityPurchasing.TakePayment();
            StandInPlayer.Later(() =>
            {
                if (pay)
                    m_Listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                else
                    m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            });
        }

        public T GetExtension<T>()
        {
            return this is T extension ? extension : default;
        }

        /// <summary>
        /// This stub always answers false, as a failed restore, and never replays earlier purchases
        /// through ProcessPurchase.
        /// </summary>
        public void RestoreTransactions(Action<bool> callback)
        {
            StandInPlayer.Print("[store] restore");
            StandInPlayer.Later(() => callback(false));
        }
    }
}

namespace UnityEngine
{
    public static partial class StandInPlayer
    {
        // A reset withdraws a test's pending "pay the next purchase".
        static partial void ResetStore()
        {
            Purchasing.UnityPurchasing.TakePayment();
        }
    }
}
