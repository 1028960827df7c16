using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Brasanix
{
    /// <summary>
    /// Class for processing the in-app purchase inside the game.
    /// </summary>
    internal class IAP : Singleton<IAP>, IStoreListener
    {
        private const string NO_ADS_ID = "com.brasanix.sausage.dunk.noads";

        private Item[] items;
        private Dictionary<string, Item> itemMap;
        private List<Item> availableItems;

        private IStoreController storeController;
        private IExtensionProvider storeExtensionProvider;

        /// <summary>Has the IAP been initialized ?</summary>
        public bool Initialized { get { return storeController != null && storeExtensionProvider != null; } }

        /// <summary>Is there a transaction under process ?</summary>
        public bool Purchasing { get; private set; }

        /// <summary>
        /// Initializes the IAP system.
        /// </summary>
        public void Init()
        {
            if (Initialized)
                return;
            ConfigurationBuilder configurationBuilder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            configurationBuilder.AddProduct(NO_ADS_ID, ProductType.NonConsumable);

            items = new Item[]
            {
                new Item()
                {
                    id = NO_ADS_ID,
                    type = ProductType.NonConsumable,
                    enabled = true
                }
            };
            itemMap = new Dictionary<string, Item>();
            foreach (var item in items)
            {
                itemMap.Add(item.id, item);
            }
            availableItems = new List<Item>();
            Debug.Log("Initializing UnityPurchasing");
            UnityPurchasing.Initialize(this, configurationBuilder);
        }

        /// <summary>
        /// Purchases the vip item.
        /// </summary>
        public void PurchaseVip()
        {
            Purchase(NO_ADS_ID);
        }

        /// <summary>
        /// Purchases the item, given its ID.
        /// Returns if failed.
        /// </summary>
        public void Purchase(string productId)
        {
            if (Purchasing || storeController == null)
                return;
            Product product = storeController.products.WithID(productId);
            if (product == null || !product.availableToPurchase)
            {
                Debug.Log("Product not found or not available");
                return;
            }
            var item = itemMap[productId];
            Purchasing = true;
            storeController.InitiatePurchase(productId);
        }

        /// <summary>
        /// Raised when the IAP has been initialized.
        /// </summary>
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            storeController = controller;
            storeExtensionProvider = extensions;
            Debug.Log("IAP Initialized");
            var hash = storeController.products.all;
            foreach (var product in hash)
            {
                var item = itemMap[product.definition.id];
                item.available = product.availableToPurchase;
                if (item.available)
                {
                    availableItems.Add(item);
                }
                Debug.Log(product.definition.id + " " + product.availableToPurchase);
            }
            Debug.Log("======");
            RestorePurchases();
        }

        /// <summary>
        /// Raised when the IAP failed to initialized.
        /// </summary>
        public void OnInitializeFailed(InitializationFailureReason error)
        {
            switch (error)
            {
                case InitializationFailureReason.AppNotKnown:
                    Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
                    break;
                case InitializationFailureReason.PurchasingUnavailable:
                    // Ask the user if billing is disabled in device settings.
                    Debug.LogError("Billing disabled!");
                    break;
                case InitializationFailureReason.NoProductsAvailable:
                    // Developer configuration error; check product metadata.
                    Debug.Log("No products available for purchase!");
                    break;
            }
        }

        /// <summary>
        /// Raised when a purchase has been successfully completed.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            var id = e.purchasedProduct.definition.id;
            var item = itemMap[id];
            if (id == NO_ADS_ID)
                Profile.I.VIP = true;
            Purchasing = false;
            return PurchaseProcessingResult.Complete;
        }

        /// <summary>
        /// Raised when the purchase has failed.
        /// </summary>
        public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
        {
            Purchasing = false;
        }

        /// <summary>
        /// Restores the completed purchases.
        /// Used for old devices. Call it after a button labelled "Restore Purchases" has been pressed.
        /// </summary>
        public void RestorePurchases(bool autoRestore = false)
        {
            if (!Initialized)
            {
                Debug.Log("RestorePurchases FAIL. Not initialized.");
                return;
            }
            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                Debug.Log("RestorePurchases started ...");
                var extension = storeExtensionProvider.GetExtension<IAppleExtensions>();
                extension.RestoreTransactions((result) =>
                {
                    Product product = storeController.products.WithID(NO_ADS_ID);
                    Profile.I.VIP = result && product != null && product.hasReceipt;
                });
            }
            else
            {
                Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            }
        }

        private class Item
        {
            public string id;
            public ProductType type;
            public bool enabled;
            public bool available;
        }
    }
}
