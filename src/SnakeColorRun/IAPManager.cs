/*
 * Wraps Unity Purchasing for a single non-consumable no-ads product. Start begins asynchronous
 * initialization, and the store calls back into OnInitialized. OnInitialized keeps the controller
 * and extension provider in static fields, so later instances share the same connection. BuyNoAds
 * and BuyProductID start a purchase only when both references are set; the outcome arrives later
 * through ProcessPurchase or OnPurchaseFailed. Every purchase path raises onPurchaseComplete with
 * a success flag and the product id, and failures also show an alert. A successful no-ads purchase
 * tells the AdsManager to stop ads.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using UnityEngine.Events;

namespace SnakeColorRun
{
    // Deriving the Purchaser class from IStoreListener enables it to receive messages from Unity Purchasing.
    public class IAPManager : MonoBehaviour, IStoreListener
    {
        /// <summary>
        /// Listeners receive a success flag and the general product id that was bought or
        /// attempted.
        /// </summary>
        [System.Serializable]
        public class PurchaseCompleteEvent : UnityEvent<bool, string>
        {
        }

        /// <summary>
        /// Static, so a connection made by one IAPManager is reused if the component is recreated;
        /// Start skips initialization while it is set.
        /// </summary>
        private static IStoreController m_StoreController; // The Unity Purchasing system.
        private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

        public PurchaseCompleteEvent onPurchaseComplete = new PurchaseCompleteEvent();

        // Product identifiers for all products capable of being purchased: 
        // "convenience" general identifiers for use with Purchasing, and their store-specific identifier 
        // counterparts for use with and outside of Unity Purchasing. Define store-specific identifiers 
        // also on each platform's publisher dashboard (iTunes Connect, Google Play Developer Console, etc.)

        // General product identifier for the non-consumable "no ads" product.
        // Use this handle in the code to reference which product to purchase. Also use this value 
        // when defining the Product Identifier on the store.
        private static string kProductIDNoAds = "com.calvinia.snakecolorrun.noads";

        private void Start()
        {
            // If we haven't set up the Unity Purchasing reference
            if (m_StoreController == null)
            {
                // Begin to configure our connection to Purchasing
                InitializePurchasing();
            }
        }

        public void InitializePurchasing()
        {
            // If we have already connected to Purchasing ...
            if (IsInitialized())
            {
                // ... we are already initialized; do nothing.
                Debug.Log("IAPManager - Already initialized");
                return;
            }

            // Create a builder, first passing in a suite of Unity provided stores.
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            // Add the products to sell into the builder.
            builder.AddProduct(kProductIDNoAds, ProductType.NonConsumable);

            // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
            // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
            UnityPurchasing.Initialize(this, builder);
        }


        private bool IsInitialized()
        {
            // Only say we are initialized if both the Purchasing references are set.
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }

        /// <summary>
        /// A null error falls back to the generic unavailable message, which is what the
        /// not-initialized and not-purchasable paths show.
        /// </summary>
        private void AlertPurchaseFailure(string error = null)
        {
            new PaperPlaneTools.Alert("Purchase Failure", error ?? "Purchase Service is not available at the moment. Please try again later")
                .SetPositiveButton("Dismiss", null)
                .Show();
        }

        // Buy the no-ads product using its general identifier.
        public void BuyNoAds()
        {
            BuyProductID(kProductIDNoAds);
        }

        public void BuyProductID(string productId)
        {
            // If Purchasing has been initialized ...
            if (IsInitialized())
            {
                // ... look up the Product reference with the general product identifier and the Purchasing 
                // system's products collection.
                Product product = m_StoreController.products.WithID(productId);

                // If the look up found a product for this device's store and that product is ready to be sold ... 
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                    // asynchronously.
                    m_StoreController.InitiatePurchase(product);
                }
                // Otherwise ...
                else
                {
                    // ... report the product look-up failure situation  
                    Debug.LogWarning("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");

                    // No store callback will follow this path, so listeners waiting on the
                    // purchase are answered immediately with a failure.
                    AlertPurchaseFailure();
                    onPurchaseComplete.Invoke(false, productId);
                }
            }
            // Otherwise ...
            else
            {
                // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
                // retrying initiailization.
                Debug.LogWarning("BuyProductID FAIL. Not initialized.");

                // Same immediate failure reply as above, sent without contacting the store.
                AlertPurchaseFailure();
                onPurchaseComplete.Invoke(false, productId);
            }
        }

        // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
        // Apple currently requires explicit purchase restoration for IAP.
        public void RestorePurchases()
        {
            // If Purchasing has not yet been set up ...
            if (!IsInitialized())
            {
                // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
                Debug.LogWarning("RestorePurchases FAIL. Not initialized.");
                // Unlike the purchase paths, this one raises no onPurchaseComplete event, only the
                // alert.
                AlertPurchaseFailure();
                return;
            }

            // If we are running on an Apple device ... 
            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                // ... begin restoring purchases
                Debug.Log("RestorePurchases started ...");

                // Fetch the Apple store-specific subsystem.
                var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

                // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
                // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
                apple.RestoreTransactions((result) =>
                {
                    // Restored products are not handled here; each one reaches ProcessPurchase,
                    // which calls NoAdsPurchased and raises onPurchaseComplete(true, id) just as a
                    // new purchase would.
                    Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                });
            }
            // Otherwise ...
            else
            {
                // We are not running on an Apple device. No work is necessary to restore purchases.
                Debug.LogWarning("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            }
        }


        //  
        // --- IStoreListener
        //

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            // Purchasing has succeeded initializing. Collect our Purchasing references.
            Debug.Log("IAPManager - OnInitialized: PASS");

            // Overall Purchasing system, configured with products for this application.
            m_StoreController = controller;
            // Store specific subsystem, for accessing device-specific store features.
            m_StoreExtensionProvider = extensions;
        }


        /// <summary>
        /// Leaves both references null, so IsInitialized stays false and later buy or restore calls
        /// fail with the generic alert; nothing in this class retries.
        /// </summary>
        public void OnInitializeFailed(InitializationFailureReason error)
        {
            // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
            Debug.Log("IAPManager - OnInitializeFailed InitializationFailureReason:" + error);
        }


        /// <summary>
        /// Runs for both new and restored purchases; matching is ordinal, so the id must be
        /// identical, including case.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            var purchasedId = args.purchasedProduct.definition.id;
            // The no-ads product has been purchased by this user.
            if (String.Equals(purchasedId, kProductIDNoAds, StringComparison.Ordinal))
            {
                Debug.Log(String.Format("ProcessPurchase: PASS. Product: '{0}'", purchasedId));
                // The no-ads item has been successfully purchased, turn off the ads.
                GameManager.instance.adsManager.NoAdsPurchased();
                onPurchaseComplete.Invoke(true, purchasedId);
            }
            // Or ... an unknown product has been purchased by this user.
            else
            {
                // Listeners see any other product id as a failure, but it is still acknowledged
                // with Complete below, like the known product.
                Debug.LogWarning(String.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
                AlertPurchaseFailure();
                onPurchaseComplete.Invoke(false, purchasedId);
            }

            // Return a flag indicating whether this product has completely been received, or if the application needs 
            // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
            // saving purchased products to the cloud, and when that save is delayed. 
            return PurchaseProcessingResult.Complete;
        }


        /// <summary>
        /// The alert shows a message chosen by failureReason, while listeners get the general
        /// definition id rather than the store-specific id that is logged.
        /// </summary>
        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {

            // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
            // this reason with the user to guide their troubleshooting actions.
            Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
                product.definition.storeSpecificId, failureReason));

            string error;
            // Reasons not listed here, including Unknown, fall through to the default message.
            switch (failureReason)
            {
                case PurchaseFailureReason.PaymentDeclined:
                    error = "Your payment has been declined.";
                    break;
                case PurchaseFailureReason.UserCancelled:
                    error = "Purchase has been cancelled.";
                    break;
                case PurchaseFailureReason.PurchasingUnavailable:
                    error = "Purchase may be disabled in your device settings.";
                    break;
                case PurchaseFailureReason.ProductUnavailable:
                    error = "Your purchasing product is not available at the moment. Please check back later";
                    break;
                case PurchaseFailureReason.DuplicateTransaction:
                    error = "Duplicated transaction. Please double check if one of them has been completed.";
                    break;
                case PurchaseFailureReason.ExistingPurchasePending:
                    error = "A purchase was already in progress.";
                    break;

                case PurchaseFailureReason.SignatureInvalid:
                    error = "Signature validation of the purchase's receipt failed.";
                    break;
                default:
                    error = "Unknown error. Please check back later";
                    break;
            }

            AlertPurchaseFailure(error);
            onPurchaseComplete.Invoke(false, product.definition.id);
        }
    }
}
