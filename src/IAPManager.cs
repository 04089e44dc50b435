/*
 * Runs in-app purchasing for five consumable currency packs through Unity IAP. Awake registers the
 * products and starts initialization, OnInitialized stores the controller, and Buy starts a
 * purchase by index. When the store reports a purchase, ProcessPurchase posts the receipt as JSON
 * to the game server through HttpManager and keeps the transaction pending until the server
 * answers. The response callback then reports the sale, invokes the caller's callback on the
 * success branch and confirms the transaction. m_PurchaseInProgress blocks overlapping Buy calls.
 * GameSettings.isDebug selects the debug or release product ID set in two separate places.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.Purchasing;

[AddComponentMenu("Unity IAP/Demo")]
public class IAPManager : Singleton<IAPManager>, IStoreListener
{
    /// <summary>
    /// Set only in OnInitialized, and dereferenced by Buy and by the purchase callback, so no
    /// purchase may start before initialization succeeds.
    /// </summary>
    private IStoreController m_Controller;
    private IAppleExtensions m_AppleExtensions;
    /// <summary>
    /// True from InitiatePurchase until ProcessPurchase or OnPurchaseFailed clears it; while it is
    /// set, the private Buy returns without doing anything.
    /// </summary>
    private bool m_PurchaseInProgress;

    /// <summary>
    /// Called by Unity IAP once the store is ready. It registers OnDeferred for App Store purchases
    /// that await approval, then logs metadata for each purchasable product and the title and price
    /// of every product.
    /// </summary>
    public void OnInitialized (IStoreController controller, IExtensionProvider extensions)
    {
        this.m_Controller = controller;
        this.m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();
        this.m_AppleExtensions.RegisterPurchaseDeferredListener(OnDeferred);
        
        Debug.Log("Available items:");
        foreach(var item in controller.products.all)
        {
            if (item.availableToPurchase)
            {
                Debug.Log(string.Join(" - ",new[]
                {
                    item.metadata.localizedTitle,
                    item.metadata.localizedDescription,
                    item.metadata.isoCurrencyCode,
                    item.metadata.localizedPrice.ToString(),
                    item.metadata.localizedPriceString
                }));   
            }
        }
        if (this.m_Controller.products.all.Length > 0)
        {
        }

        for (int i = 0, max = m_Controller.products.all.Length; i < max; i++)
        {
            var product = m_Controller.products.all[i];
            string desc = string.Format("{0} - {1}", product.metadata.localizedTitle, product.metadata.localizedPriceString);
            Debug.Log("Description: " + desc);
        }
    }

    /// <summary>
    /// 購入処理
    /// 正し場合 消費を行う
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
       // Unity IAP calls this for each purchase it has not yet seen confirmed, which can include
       // purchases left pending by an earlier session.
       Debug.Log("Purchase OK: " + e.purchasedProduct.definition.id);
       Debug.Log("Receipt: " + e.purchasedProduct.receipt);
       // Cleared here, before the server round trip, so Buy accepts a new request while this
       // receipt is still being verified.
       this.m_PurchaseInProgress = false;
       postData post_data = new postData();
       // storeSpecificId is the per-store ID, such as "dungeon_coin_2", and the price table below
       // matches on it; definition.id is the product ID passed to AddProduct.
       post_data.product_id = e.purchasedProduct.definition.storeSpecificId;
       post_data.product_name = e.purchasedProduct.definition.id;
       post_data.transaction_id = e.purchasedProduct.transactionID;
       post_data.receipt = e.purchasedProduct.receipt;
       
       Debug.Log("Receipt is valid. Contents:");
       Debug.Log("========================================");
       Debug.Log("postパラメータ");
       Debug.Log("productId : "+post_data.product_id);
       Debug.Log("transaction_id : "+post_data.transaction_id);
       Debug.Log("receipt : "+post_data.receipt);
       Debug.Log("========================================");
       // JsonUtility serializes postData's public fields by name, so these field names are the
       // keys the server receives.
       var json = UnityEngine.JsonUtility.ToJson(post_data);
       var path = "/app/payment/googleplay";
       Debug.Log(Singleton<HttpManager>.Instance.HostUrl+path);
       Debug.Log(json);
       // The loading overlay shown here is hidden at the end of the response callback, after
       // confirmation.
       Singleton<HttpManager>.Instance.ShowLoading();
       // purchaseWWW runs as a coroutine on this component and passes the response to the lambda;
       // the store transaction stays unfinished until that lambda confirms it.
       StartCoroutine(Singleton<HttpManager>.Instance.purchaseWWW(Singleton<HttpManager>.Instance.HostUrl+path,json, www =>
       {
            string statusCode = null;
            // Reads the status from the X-HTTP-STATUS header. For "HTTP/1.1 409 Conflict",
            // removing the protocol text and then every non-digit leaves "409". Without the
            // header, statusCode stays null and the final else branch runs.
            if (www.responseHeaders != null && www.responseHeaders.ContainsKey("X-HTTP-STATUS"))
            {
                string data = www.responseHeaders["X-HTTP-STATUS"];
                data = data.Replace("HTTP/1.1", string.Empty);
                System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex("[^0-9]");
                statusCode = r.Replace(data, string.Empty);
            }

            Debug.Log("statusCode : "+statusCode);
            // The 409 and 403 branches skip reward reporting and the callback, but they still fall
            // through to ConfirmPendingPurchase below.
            if (statusCode == "409")
            {
                Debug.Log("レシートの再利用");   
            }
            else if (statusCode == "403")
            {
            }
            else{
                Debug.Log("payment success");   
                string rubyNum= ""; 
                int    itemPrice= 0; 
                 // Maps the store ID to the pack's amount and price, and these IDs must match the
                 // ones Awake registers under the same isDebug setting. For example,
                 // "dungeon_coin_3" gives "40" and 600; an unmatched ID leaves "" and 0.
                 if (GameSettings.isDebug)
                {   
                    if(post_data.product_id == "dev_dungeon_coin_1")
                    {
                        rubyNum = "5";
                        itemPrice =120;
                    }
                    else if(post_data.product_id == "dev_dungeon_coin_2")
                    {
                        rubyNum = "15";
                        itemPrice =240;
                    }
                    else if(post_data.product_id == "dev_dungeon_coin_3")
                    {
                        rubyNum = "40";
                        itemPrice =600;
                    }    
                    else if(post_data.product_id == "dev_dungeon_coin_4")
                    {
                        rubyNum = "75";
                        itemPrice =960;
                    }    
                    else if(post_data.product_id == "dev_dungeon_coin_5")
                    {
                        rubyNum = "150";
                        itemPrice =1400;
                    }      
                }else{
                       if(post_data.product_id == "dungeon_coin_1")
                       {
                           rubyNum = "5";
                           itemPrice =120;
                       }                     
                       else if(post_data.product_id == "dungeon_coin_2")
                       {
                           rubyNum = "15";
                           itemPrice =240;
                       }                           
                       else if(post_data.product_id == "dungeon_coin_3")
                       {
                           rubyNum = "40";
                           itemPrice =600;
                       }
                       else if(post_data.product_id == "dungeon_coin_4")
                       {
                           rubyNum = "75";
                           itemPrice =960;
                       }                           
                       else if(post_data.product_id == "dungeon_coin_5")
                       {
                           rubyNum = "150";
                           itemPrice =1400;
                       }
                }

                // Set by the public Buy overload and given the parsed status code string; it is
                // not invoked on the 409 or 403 paths.
                if(m_ApplicationFinish != null)
                {
                    m_ApplicationFinish(statusCode);
                }
                
                Debug.Log("itemPrice:"+itemPrice);
                Debug.Log("rubyNum:"+rubyNum);
                Debug.Log("product_id:"+post_data.product_id);
                // Reports one unit at itemPrice in JPY, so an unmatched ID is reported with a
                // price of 0.
                Partytrack.sendPayment(post_data.product_id, 1, "JPY", itemPrice);
            }
            Debug.Log("e.purchasedProduct start");
            Debug.Log(e.purchasedProduct);
            // Runs for every status code and finishes the store transaction that ProcessPurchase
            // left open by returning Pending.
            this.m_Controller.ConfirmPendingPurchase(e.purchasedProduct);   
            Debug.Log("e.purchasedProduct end");
            
            Singleton<HttpManager>.Instance.HideLoading();
       }));
       // Pending tells Unity IAP not to finish the transaction yet; ConfirmPendingPurchase in the
       // callback does that once the server has answered.
       return PurchaseProcessingResult.Pending;
    }

    /// <summary>
    /// Called when a purchase does not complete. It clears the in-progress flag so Buy works again
    /// and hides the overlay that Buy showed.
    /// </summary>
    public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
    {
        Debug.Log("Purchase failed: " + item.definition.id);
        Debug.Log(r);
        Singleton<AudioManager>.instance.PlaySE(1);
        this.m_PurchaseInProgress = false;
        Singleton<HttpManager>.Instance.HideLoading();
    }

    /// <summary>
    /// Only logs the reason; m_Controller stays null, so Buy must not be called after this.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Billing failed to initialize!");

        switch (error)
        {
            case InitializationFailureReason.AppNotKnown:
                Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
                break;

            case InitializationFailureReason.PurchasingUnavailable:
                // Ask the user if billing is disabled in device settings.
                Debug.Log("Billing disabled!");
                break;

            case InitializationFailureReason.NoProductsAvailable:
                // Developer configuration error; check product metadata.
                Debug.Log("No products available for purchase!");
                break;
        }
    }
    
    /// <summary>
    /// Keeps one persistent instance: a second copy destroys its own game object and returns before
    /// touching purchasing. The surviving instance builds the product catalog and starts
    /// initialization, which later reaches OnInitialized or OnInitializeFailed.
    /// </summary>
    public void Awake()
    {          
        //二重起動対策
        if (this != IAPManager.Instance)
        {
            Destroy(this.gameObject);
            return;
        }
        
        DontDestroyOnLoad(this.gameObject);
        var standardPurchasingModule = StandardPurchasingModule.Instance();
        standardPurchasingModule.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;
        var builder = ConfigurationBuilder.Instance(standardPurchasingModule);

        builder.Configure<IMicrosoftConfiguration>().useMockBillingSystem = true;

        // Each pack is registered with the same store-specific ID on Google Play and the App
        // Store, and ProcessPurchase reads that ID back as product_id.
        if (GameSettings.isDebug) {
            builder.AddProduct("ルピー5個", ProductType.Consumable, new IDs { { "dev_dungeon_coin_1", "GooglePlay" }, { "dev_dungeon_coin_1", "AppleAppStore" } });
            builder.AddProduct("ルピー15個", ProductType.Consumable, new IDs { { "dev_dungeon_coin_2", "GooglePlay" }, { "dev_dungeon_coin_2", "AppleAppStore" } });
            builder.AddProduct("ルピー40個", ProductType.Consumable, new IDs { { "dev_dungeon_coin_3", "GooglePlay" }, { "dev_dungeon_coin_3", "AppleAppStore" } });
            builder.AddProduct("ルピー75個", ProductType.Consumable, new IDs { { "dev_dungeon_coin_4", "GooglePlay" }, { "dev_dungeon_coin_4", "AppleAppStore" } });
            builder.AddProduct("ルピー150個", ProductType.Consumable, new IDs { { "dev_dungeon_coin_5", "GooglePlay" }, { "dev_dungeon_coin_5", "AppleAppStore" } });
        }else{
            builder.AddProduct("ルピー5個", ProductType.Consumable, new IDs { { "dungeon_coin_1", "GooglePlay" }, { "dungeon_coin_1", "AppleAppStore" } });
            builder.AddProduct("ルピー15個", ProductType.Consumable, new IDs { { "dungeon_coin_2", "GooglePlay" }, { "dungeon_coin_2", "AppleAppStore" } });
            builder.AddProduct("ルピー40個", ProductType.Consumable, new IDs { { "dungeon_coin_3", "GooglePlay" }, { "dungeon_coin_3", "AppleAppStore" } });
            builder.AddProduct("ルピー75個", ProductType.Consumable, new IDs { { "dungeon_coin_4", "GooglePlay" }, { "dungeon_coin_4", "AppleAppStore" } });
            builder.AddProduct("ルピー150個", ProductType.Consumable, new IDs { { "dungeon_coin_5", "GooglePlay" }, { "dungeon_coin_5", "AppleAppStore" } });
        }
        // Initialization is asynchronous; its result arrives through OnInitialized or
        // OnInitializeFailed on this listener.
        UnityPurchasing.Initialize(this, builder);
    }
    
    void OnTransactionsRestored(bool success)
    {
        Debug.Log("Transactions restored.");
    }
    
    /// <summary>
    /// Invoked through the listener registered in OnInitialized when a purchase waits for approval,
    /// and hides the overlay Buy showed.
    /// </summary>
    void OnDeferred(Product item)
    {
        Debug.Log("Purchase deferred: " + item.definition.id);
        Singleton<HttpManager>.Instance.HideLoading();
    }
    
    /// <summary>
    /// Callback for the current purchase; each public Buy call replaces it, and it is read when the
    /// server answers in ProcessPurchase.
    /// </summary>
    System.Action<string> m_ApplicationFinish;
    public void Buy(int no, System.Action<string> finishFunc)
    {
        m_ApplicationFinish = finishFunc;
        Buy(no);
    }

    /// <summary>
    /// no indexes products.all directly, so it must lie between 0 and Length - 1. A call while a
    /// purchase is in progress is ignored, although the public overload has already replaced the
    /// callback.
    /// </summary>
    void Buy(int no)
    {
        if (this.m_PurchaseInProgress == true)
        {
            return;
        }
        Debug.Log("No: " + no);
        Singleton<HttpManager>.Instance.ShowLoading();
        this.m_Controller.InitiatePurchase(this.m_Controller.products.all[no]);
        this.m_PurchaseInProgress = true;
    }
    
    
  
    /// <summary>
    /// Update this instance.
    /// </summary>
    public void Update()
    {
    }
}

/// <summary>
/// Serialized by JsonUtility in ProcessPurchase, which requires the [Serializable] attribute and
/// public fields to include these values.
/// </summary>
[Serializable]
public class postData
{
    public string product_id;
    public string product_name;
    public string transaction_id;
    public string receipt;
}
