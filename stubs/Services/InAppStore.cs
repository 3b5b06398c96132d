// Stand-in for the app store plug-in (namespace TordeRel.InAppStore) that the game buys its packages
// through. It knows the products set on it in the scene and reports their infos, but takes no
// payments: every purchase and restore fails through the store's events, unless a test has set
// InAppStore.approvePurchasesForTests. The player's store account, which keeps the purchases, is
// the file StorePurchases.txt in the persistent data path: a product id and its receipt a line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace TordeRel.InAppStore
{
    public class InAppStore : SingletonMonoBehaviour<InAppStore>
    {
        public enum AndroidPaymentProvider
        {
            None,
            GooglePlay
        }

        /// <summary>
        /// Off by default. Only tests set it: then purchases succeed and restores bring back the
        /// account's purchases, as if they had been paid. Nothing in the game or the host sets it.
        /// </summary>
        public static bool approvePurchasesForTests;

        public static event Action OnProductInfoObtain_Success;
        public static event Action OnProductInfoUpdate_Success;
        public static event Action<string> OnProductInfoObtain_Failure;
        public static event Action<InAppStoreProduct, InAppStorePurchaseInfo> OnProductPurchaseValidationSucceeded;
        public static event Action<InAppStoreProduct, InAppStorePurchaseInfo> OnProductPurchaseValidationFailed;
        public static event Action<InAppStoreProduct, string> OnProductPurchase_Failure;

        /// <summary>The ids of the products on sale, set in the scene as in the plug-in's inspector.</summary>
        public string[] productIDs = new string[0];

        readonly Implementation implementation = new Implementation();
        readonly List<InAppStoreProductPurchase> purchases = new List<InAppStoreProductPurchase>();
        InAppStoreProduct[] products;

        public static bool wasProductInfoObtained
        {
            get { return Instance != null && Instance.products != null; }
        }

        /// <summary>Asks for the infos of the products on sale, as the plug-in does when it starts.</summary>
        protected virtual void Start()
        {
            if (productIDs == null || productIDs.Length == 0)
            {
                if (OnProductInfoObtain_Failure != null) OnProductInfoObtain_Failure("No products on sale");
                return;
            }
            var update = products != null;
            products = productIDs.Select(id => new InAppStoreProduct(id, new InAppStoreProductInfo(id))).ToArray();
            var handler = update ? OnProductInfoUpdate_Success : OnProductInfoObtain_Success;
            if (handler != null) handler();
        }

        /// <summary>The products with their infos, or null before the infos were obtained.</summary>
        public static InAppStoreProduct[] GetProducts()
        {
            return Instance == null ? null : Instance.products;
        }

        public static IInAppStoreImplementation GetImplementation()
        {
            return Instance == null ? null : Instance.implementation;
        }

        public static InAppStoreImplementationFeatures GetSupportedFeatures()
        {
            var store = GetImplementation();
            return store == null ? new InAppStoreImplementationFeatures() : store.GetSupportedFeatures();
        }

        static string AccountPath { get { return Path.Combine(Application.persistentDataPath, "StorePurchases.txt"); } }

        /// <summary>The purchases that succeeded since the start (restores not counted again).</summary>
        public static InAppStoreProductPurchase[] GetAllSuccessfulProductPurchases()
        {
            return Instance == null ? new InAppStoreProductPurchase[0] : Instance.purchases.ToArray();
        }

        public static void Purchase(string productId)
        {
            var store = Instance;
            var product = store == null || store.products == null ? null : store.products.FirstOrDefault(p => p.productID == productId);
            if (product == null)
            {
                Fail(null, "Unknown product " + productId);
                return;
            }
            if (!approvePurchasesForTests)
            {
                Fail(product, "Not paid");
                return;
            }
            var purchase = new InAppStoreProductPurchase(product, new InAppStorePurchaseInfo(false, Guid.NewGuid().ToString("N"), string.Empty));
            store.purchases.Add(purchase);
            File.AppendAllLines(AccountPath, new[] { productId + " " + purchase.info.receipt });
            Succeed(product, purchase.info);
        }

        /// <summary>Brings back the purchases of the account, each as a restored purchase with its receipt.</summary>
        public static void RestoreTransactions()
        {
            var store = Instance;
            if (store == null || store.products == null || !approvePurchasesForTests)
            {
                Fail(null, "Restore failed");
                return;
            }
            if (!File.Exists(AccountPath)) return;
            foreach (var fields in File.ReadAllLines(AccountPath).Select(line => line.Split(' ')))
                Succeed(store.products.First(p => p.productID == fields[0]), new InAppStorePurchaseInfo(true, fields[1], string.Empty));
        }

        static void Succeed(InAppStoreProduct product, InAppStorePurchaseInfo info)
        {
            if (OnProductPurchaseValidationSucceeded != null) OnProductPurchaseValidationSucceeded(product, info);
        }

        static void Fail(InAppStoreProduct product, string error)
        {
            if (OnProductPurchase_Failure != null) OnProductPurchase_Failure(product, error);
        }

        /// <summary>
        /// This store: it can tell no prices, currency codes or currency amounts, and restores only
        /// when asked.
        /// </summary>
        class Implementation : IInAppStoreImplementation
        {
            public InAppStoreImplementationFeatures GetSupportedFeatures() { return new InAppStoreImplementationFeatures(); }
        }
    }

    public interface IInAppStoreImplementation
    {
        InAppStoreImplementationFeatures GetSupportedFeatures();
    }

    public class InAppStoreImplementationFeatures
    {
        public bool canRetrieveProductPrice;
        public bool canRetrieveProductPriceCurrencyCode;
        public bool canRetrieveVirtualCurrencyAmount;
        public bool automaticallyRestoresTransactions;
    }

    public class InAppStoreProduct
    {
        public readonly string productID;
        public readonly InAppStoreProductInfo info;

        public InAppStoreProduct(string productID, InAppStoreProductInfo info)
        {
            this.productID = productID;
            this.info = info;
        }
    }

    /// <summary>What the store tells of a product; here only its title, the product id.</summary>
    public class InAppStoreProductInfo
    {
        public readonly string title;
        public readonly string description = string.Empty;
        public readonly string formattedPrice = string.Empty;
        public readonly string currencyCode = string.Empty;
        public readonly double price;
        public readonly double netRevenue;
        public readonly int amount;

        public InAppStoreProductInfo(string title) { this.title = title; }
    }

    public class InAppStorePurchaseInfo
    {
        public readonly bool restoredPurchase;
        public readonly string receipt;
        public readonly string signature;

        public InAppStorePurchaseInfo(bool restoredPurchase, string receipt, string signature)
        {
            this.restoredPurchase = restoredPurchase;
            this.receipt = receipt;
            this.signature = signature;
        }
    }

    public class InAppStoreProductPurchase
    {
        public readonly InAppStoreProduct product;
        public readonly InAppStorePurchaseInfo info;

        public InAppStoreProductPurchase(InAppStoreProduct product, InAppStorePurchaseInfo info)
        {
            this.product = product;
            this.info = info;
        }
    }
}
