/*
 * Sells a single non-consumable "remove ads" product through Unity IAP and records ownership as
 * the PlayerPrefs flag "ADSREMOVED". Awake keeps one static instance. Start skips store setup when
 * the flag is already 1; otherwise it initializes purchasing once, because the controller and
 * extension provider are static and shared. A purchase runs removeAds → BuyNonConsumable →
 * BuyProductID, which only proceeds after OnInitialized has stored the controller. ProcessPurchase
 * then sets the flag and removes the banner through TimedAdsManager.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class AdRemover : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Id registered with the store in InitializePurchasing and compared against delivered
    /// purchases in ProcessPurchase, so both must match the store configuration.
    /// </summary>
    public string removeAdsId="";
    /// <summary>
    /// Static, so Start's null check prevents a second initialization when another AdRemover starts
    /// later.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;
    public static AdRemover instance;
    void Awake()
    {
        // The first AdRemover becomes the instance; any later one destroys its whole GameObject.
        if (instance == null)
        {
            instance = this;            
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }


    // Start is called before the first frame update
    void Start()
    {
        // When the flag is set, the store is never initialized, so a later BuyProductID only logs
        // "Not initialized".
        if (areAdsAlreadyRemoved())
        {
            saveToPlayerPrefs();
            Debug.Log("ADS ALREADY REMOVED");
        }
        else
        {
            if (m_StoreController == null)
            {
                InitializePurchasing();
            }
        }
    }

    public void removeAds()
    {
        // The call goes through the singleton, but the id passed is this component's own
        // removeAdsId.
        instance.BuyNonConsumable(removeAdsId);
    }


    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            Debug.Log("init complete");
            return;
        }
        // Initialization is asynchronous; the outcome arrives through OnInitialized or
        // OnInitializeFailed.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(removeAdsId, ProductType.NonConsumable);
        

        UnityPurchasing.Initialize(this, builder);   
    }

    private bool IsInitialized()
    {
        // Both fields are assigned together in OnInitialized, so this is true only after a
        // successful initialization.
        return ((m_StoreController != null) && (m_StoreExtensionProvider != null));
    }

    public void BuyNonConsumable(string id)
    {      
         BuyProductID(id);
    }

    private void BuyProductID(string productId)
    {
        // Any exception from the product lookup or InitiatePurchase is logged here instead of
        // propagating to the UI caller.
        try
        {
            if (IsInitialized())
            {
                Product product = m_StoreController.products.WithID(productId);

                // The product is null when the id was not registered, and unavailable when the
                // store rejects it.
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    // Asynchronous; the result comes back through ProcessPurchase or
                    // OnPurchaseFailed.
                    m_StoreController.InitiatePurchase(product);
                }
                else
                {                    
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            else
            {                
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }        
        catch (Exception e)
        {            
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }

    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        if (
            Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // The callback only reports whether the restore request succeeded; restored products
            // are delivered through ProcessPurchase.
            apple.RestoreTransactions((result) => {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Exact, case-sensitive match against the registered id.
        if (String.Equals(args.purchasedProduct.definition.id, removeAdsId, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            saveToPlayerPrefs();
            // Requires TimedAdsManager.instance to exist in the scene at purchase time.
            TimedAdsManager.instance.DestroyBanner();
        }        
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Complete is returned for recognized and unrecognized products alike, so the store
        // considers every delivered purchase finished.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(UnityEngine.Purchasing.Product product, UnityEngine.Purchasing.PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
    #region PlayerPrefs
    void saveToPlayerPrefs()
    {

        PlayerPrefs.SetInt("ADSREMOVED", 1);

    }
    bool areAdsAlreadyRemoved()
    {
        // A missing key reads as 0, meaning ads are not removed.
        if (PlayerPrefs.GetInt("ADSREMOVED", 
            0) == 1)
        {
            return true;
        }
        else return false;
    }
    #endregion
}
