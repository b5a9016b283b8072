using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

//This class is to be reused in different games
//This class initializes UnityIAP and provides methods for all purchase options
public class Purchaser : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Static so the store connection outlives scene loads; a new Purchaser reuses it instead of
    /// initializing again.
    /// </summary>
    private static IStoreController m_StoreController;         // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    public OnPurchaserReady onPurchaserReady;
    public OnPurchaseStarted onPurchaseStarted;
    public OnPurchaseFinished onPurchaseFinished;
    public OnRestoreStarted onRestoreStarted;
    public OnRestoreFinished onRestoreFinished;

    public delegate void OnPurchaserReady();
    public delegate void OnPurchaseStarted();
    public delegate void OnPurchaseFinished(bool success);
    public delegate void OnRestoreStarted();
    public delegate void OnRestoreFinished(bool success);


    public PurchaseItem[] purchaseItems;

    /// <summary>
    /// On a scene reload the store is already connected, so only prices and the ready callback are
    /// refreshed.
    /// </summary>
    void Start()
    {
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            Initialize();
        }
        else
        {
            UpdateProductsCost();
            if (onPurchaserReady != null)
                onPurchaserReady();
        }
    }

    /// <summary>
    /// Every item in purchaseItems is registered by its Id and Type; an item missing here cannot be
    /// bought.
    /// </summary>
    public void Initialize()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            if (onPurchaserReady != null)
                onPurchaserReady();

            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        //Add items defined in 'purchaseItems'
        for (int i = 0; i < purchaseItems.Length; i++)
            builder.AddProduct(purchaseItems[i].Id(), purchaseItems[i].Type());

        // Asynchronous: the result arrives later through OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }




    //  
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("Purchaser initialized.");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;

        // Prices are filled before onPurchaserReady fires, so listeners see current labels.
        UpdateProductsCost();

        if (onPurchaserReady != null)
            onPurchaserReady();
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("Purchaser initialization failed. Reason:" + error);
    }

    //gets the id and cost from purchase items and updates the UI
    private void UpdateProductsCost()
    {
        // Each label is the store's localized price followed by its currency code, for example
        // "0.99 USD".
        for (int i = 0; i < purchaseItems.Length; i++)
            purchaseItems[i].UpdatePrice("" + m_StoreController.products.WithID(purchaseItems[i].Id()).metadata.localizedPrice + " " + m_StoreController.products.WithID(purchaseItems[i].Id()).metadata.isoCurrencyCode);
    }


    /// <summary>
    /// onPurchaseStarted always fires first; every path later fires onPurchaseFinished, either here
    /// or from a store callback.
    /// </summary>
    public void Purchase(string productId)
    {
        if (onPurchaseStarted != null)
            onPurchaseStarted();

        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log("Purchaseing product: " + product.definition.id);
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("Purchase failed! Not purchasing '" + (product != null ? product.definition.id : productId) + "', either is not found or is not available for purchase");

                if (onPurchaseFinished != null)
                    onPurchaseFinished(false);
            }
        }
        else
        {
            Debug.Log("Purchase failed. Purchaser not ready.");

            if (onPurchaseFinished != null)
                onPurchaseFinished(false);
        }
    }

    /// <summary>
    /// Restoring is only attempted on iOS and macOS; on other platforms it reports false without
    /// contacting the store.
    /// </summary>
    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases failed. Purchaser not ready.");

            if (onRestoreFinished != null)
                onRestoreFinished(false);

            return;
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            if (onRestoreStarted != null)
                onRestoreStarted();

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // The callback reports success even when nothing was restored; restored items arrive
            // separately through ProcessPurchase.
            apple.RestoreTransactions((result) =>
            {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");

                if (onRestoreFinished != null)
                    onRestoreFinished(true);

            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);

            if (onRestoreFinished != null)
                onRestoreFinished(false);
        }
    }


    /// <summary>
    /// Called for new purchases and for each restored transaction alike, so Apply must tolerate
    /// being run again for the same item.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        bool purchaseItemExists = false;

        //Find the purchase id and apply purchase
        for (int i = 0; i < purchaseItems.Length; i++)
        {
            // Ids are compared exactly, case included, and only the first matching item is
            // applied.
            if (String.Equals(args.purchasedProduct.definition.id, purchaseItems[i].Id(), StringComparison.Ordinal))
            {
                purchaseItems[i].Apply();
                purchaseItemExists = true;
                break;
            }
        }

        // An unknown id is still completed below, so the store will not deliver it again.
        if (!purchaseItemExists)
            Debug.Log("Purchase completed but PurchaseItem '" + args.purchasedProduct.definition.id + "' does not exists!");

        if (onPurchaseFinished != null)
            onPurchaseFinished(true);

        // Restore listeners are also notified per processed transaction, since restores arrive
        // through this method.
        if (onRestoreFinished != null)
            onRestoreFinished(true);

        // Complete tells the store the transaction is finished and needs no further delivery.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        if (onPurchaseFinished != null)
            onPurchaseFinished(false);

        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log("Purchase failed for '" + product.definition.storeSpecificId + "', reason:" + failureReason);
    }

    /// <summary>
    /// Both references are set together in OnInitialized, so either being null means not connected.
    /// </summary>
    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }
}
