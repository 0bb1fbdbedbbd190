/*
 * Stand-ins for Unity's services, which are not rebuilt:
 * - UnityEngine.Purchasing (billing): UnityPurchasing.Initialize hands the listener's OnInitialized a
 *   controller over the products the builder was given; InitiatePurchase always answers unpaid,
 *   through the listener's OnPurchaseFailed. There is no switch to paid.
 * - UnityEngine.Advertisements (ads): Initialize and Show print what they do; Show reports the ad
 *   as watched to its callback in the next frame, as a real ad ends later.
 * - UnityEngine.Analytics: CustomEvent prints the event.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }
    public enum PurchaseProcessingResult { Complete }
    public enum InitializationFailureReason { PurchasingUnavailable }
    public enum PurchaseFailureReason { PaymentDeclined }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider { }

    public class ProductDefinition
    {
        public string id, storeSpecificId;
    }

    public class Product
    {
        public Product(string id, ProductType type) { definition = new ProductDefinition { id = id, storeSpecificId = id }; }
        public ProductDefinition definition { get; }
        /// <summary>
        /// Every product reports itself purchasable here. In Unity the value comes from the store's
        /// answer for that product.
        /// </summary>
        public bool availableToPurchase => true;
    }

    public class ProductCollection
    {
        readonly List<Product> all;
        public ProductCollection(IEnumerable<Product> products) { all = products.ToList(); }
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
        public Product purchasedProduct { get; }
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> products = new List<Product>();
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new Product(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// The listener's OnInitialized runs before Initialize returns, so OnInitializeFailed is
        /// never called in this stub. Unity's purchasing answers later, once the store replies.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) =>
            listener.OnInitialized(new UnpaidStore(listener, new ProductCollection(builder.products)), new NoExtensions());

        sealed class NoExtensions : IExtensionProvider { }

        sealed class UnpaidStore : IStoreController
        {
            readonly IStoreListener listener;
            public UnpaidStore(IStoreListener listener, ProductCollection products) { this.listener = listener; this.products = products; }
            public ProductCollection products { get; }

            public void InitiatePurchase(Product product)
            {
                Console.WriteLine($"Billing stand-in: '{product.definition.id}' not paid");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static void Initialize(string gameId, bool testMode) =>
            Console.WriteLine($"Ads stand-in: initialized for game '{gameId}'{(testMode ? " in test mode" : "")}");

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Console.WriteLine($"Ads stand-in: showing '{placementId}'");
            if (showOptions?.resultCallback != null) Engine.Queue(() => showOptions.resultCallback(ShowResult.Finished));
        }
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName) => Console.WriteLine($"Analytics stand-in: event '{customEventName}'");
    }
}
