/*
 * Runs purchases through Unity IAP. The lazily created singleton starts initialization and
 * registers each cash-purchase product from InAppCons.producstData. The store then calls
 * OnInitialized or OnInitializeFailed, which set the static controller and the shared
 * iapDataStatus. The buy methods return an LCInAppError when a purchase cannot start and null when
 * it has started; the outcome comes later through ProcessPurchase or OnPurchaseFailed.
 * ProcessPurchase applies the bought level through IxvenexData and notifies AlertThemeSelector.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

using Fabric.Answers;

public class LCInApp : IStoreListener
{
	public static string kProductIDSubscription = "subscription";
	
	/// <summary>
	/// Shared load state. Buy requests check it to choose their error message while the controller
	/// is still null.
	/// </summary>
	public static LCInApp.InAppLoadStatus iapDataStatus;
	private static IStoreController m_StoreController;
	private static IExtensionProvider m_StoreExtensionProvider;

	public enum InAppLoadStatus {
		NONE,
		LOADING,
		LOADED,
		FAILED
	}
	
	private static LCInApp _instance = null;
	public LCInApp() {
		RefreshProducts();
	}
	
	public static LCInApp instance { 
		get {
			if (_instance == null)
				_instance = new LCInApp();
			return _instance;
		}
	}
	
	/// <summary>
	/// Reading the property creates the singleton, and the constructor starts store initialization.
	/// </summary>
	public static void ensureInstance() {
		LCInApp obj = LCInApp.instance;
	}
	
	public static InAppProduct productObj(string identifier)
	{
		if (string.IsNullOrEmpty(identifier)) {
			return null;
		}
		InAppProduct retVal = null;
		InAppCons.producstData.TryGetValue(identifier, out retVal);
		return retVal;
	}
	
	
	public void RefreshProducts() {
		this.InitializePurchasing();	
	}

    private void InitializePurchasing() {

        try {
            // Marked LOADING before the builder runs. If an exception occurs, the status stays
            // LOADING and a later purchase attempt starts initialization again.
            LCInApp.iapDataStatus = LCInApp.InAppLoadStatus.LOADING;

            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            foreach (var item in InAppCons.producstData.Values) {
                if (item.IsCashPurchase) {
                    builder.AddProduct(item.productID, item.productType);
                }
            }
            UnityPurchasing.Initialize(this, builder);
        }
        catch (System.Exception ex) {
            LCAnalytics.Exception(ex, "LCInApp", "InitPurchase");
        }
    }

	
	/// Pass in Product IDs
	public static LCInAppError BuyProductID(string product) {
		return LCInApp.BuyProductObj(productObj(product));
    }

    /// Pass in Product obj
    public static LCInAppError BuyProductObj(InAppProduct product) {
        // Returns null when the store purchase was started; any other value explains why it was
        // not.
        LCInAppError error = LCInApp.BuyProductIDInternal(product);

        Dictionary<string, object> eventParams = new Dictionary<string, object>();
        eventParams.Add("product", (product != null && !string.IsNullOrEmpty(product.productID) ? product.productID : "Unknown"));
        eventParams.Add("anyerror", (error == null ? "0" : error.errorCode.ToString()));

        return error;
    }
	
	/// <summary>
	/// Error codes: 1001 for a null product, 1002 for an empty ID, 1011–1021 while the store is not
	/// ready, and 1031/1032 when the product is not available to buy.
	/// </summary>
	private static LCInAppError BuyProductIDInternal(InAppProduct iapProduct) {
		
		if (iapProduct == null) {
			return new LCInAppError(1001, "Invalid product. Please contact our team");
		}
		
		var identifier = iapProduct.productID;
		if (string.IsNullOrEmpty(identifier)) {
			return new LCInAppError(1002, "Invalid product ID. Please contact our team");
		}
		
		// Every not-ready branch restarts initialization before returning, so the player can
		// simply retry. The final branch is for LOADED status while the controller is still null.
		if (m_StoreController == null) {
			if (LCInApp.iapDataStatus == LCInApp.InAppLoadStatus.LOADING) {
				instance.RefreshProducts();
				return new LCInAppError(1011, "Product price not loaded. Check your internet connection and try again.");
			}
			else if (LCInApp.iapDataStatus == LCInApp.InAppLoadStatus.FAILED) {
				instance.RefreshProducts();
				return new LCInAppError(1012, "Loading product price before purchase. Please ensure internet connection.");
			}
			else if (LCInApp.iapDataStatus == LCInApp.InAppLoadStatus.NONE) {
				instance.RefreshProducts();
				return new LCInAppError(1013, "Loading product price before purchase. It can take few seconds.");
			}
			else {
				instance.RefreshProducts();
				return new LCInAppError(1021, "Loading product price. Please hold on.");
			}
		}
		
		Product product = m_StoreController.products.WithID(identifier);
		Dictionary<string, object> eventParams = new Dictionary<string, object>();
		eventParams.Add("product", identifier);
		if (product != null && product.availableToPurchase) {
			
	        LCAnalytics.Event("ThemeSelector", "Buy Start", eventParams);

			Answers.LogAddToCart(product.metadata.localizedPrice, product.metadata.isoCurrencyCode, product.definition.storeSpecificId, "NC", product.definition.storeSpecificId, null);
	 
			//Make the purchase
			m_StoreController.InitiatePurchase(product);
		}
		else {
	        LCAnalytics.Event("ThemeSelector", "Buy CantStart", eventParams);

			InAppProduct pr = productObj(identifier);
			if (pr != null) {
				return new LCInAppError(1031, "Unable to process purchase for " + pr.customTitle);				
			}
			else {
				return new LCInAppError(1032, "Unable to process purchase for " + identifier);				
			}
		}
		
		// Null here does not mean the purchase succeeded, only that it started.
		return null;
	}

	
	/// <summary>
	/// Works only on iOS and macOS players. m_StoreExtensionProvider is set in OnInitialized, so
	/// this must not run before initialization has succeeded.
	/// </summary>
	public void RestorePurchases(MonoBehaviour sender) {
		
		LCAnalytics.Event("ThemeSelector", "Restore");

		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer) 
		{
			Debug.Log("RestorePurchases started ...");
			var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
			apple.RestoreTransactions((result) => {
				if (result) {
					AlertToast.Show(sender, "Restore purchase completed", sender.transform, AlertToast.Position.Top, AlertToast.Duration.Normal);
				}
				else {
					AlertToast.Show(sender, "Restore purchase : Nothing to restore", sender.transform, AlertToast.Position.Top, AlertToast.Duration.Normal);
				}

				Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		} 
		else {
			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}

   public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
        LCAnalytics.Event("ThemeSelector", "InitPass");

        // Purchasing has succeeded initializing. Collect our Purchasing references.
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
     
        // Attaches live store data to InAppProduct entries whose key equals the product's
        // store-specific ID. ProcessPurchase later reads price and currency from storeData.
        foreach (Product p in controller.products.all) 
        {
         	InAppProduct ip = null;
         	if (InAppCons.producstData.TryGetValue(p.definition.storeSpecificId, out ip)) {
         		ip.storeData = p;
         	}
		    Debug.Log("IAP Product: " + p.metadata.localizedTitle + " : " + p.metadata.localizedPriceString);

        }
        
        LCInApp.iapDataStatus = LCInApp.InAppLoadStatus.LOADED;
        AlertThemeSelector.InAppLoaded();
    }
    
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Dictionary<string, object> eventParams = new Dictionary<string, object>();
        eventParams.Add("error", error.ToString());
        
        LCAnalytics.Event("ThemeSelector", "InitFailed", eventParams);
        
        LCInApp.iapDataStatus = LCInApp.InAppLoadStatus.FAILED;
    }
    
    
    /// <summary>
    /// Returns Complete on every path, including unknown products, so the store treats each
    /// transaction as finished.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) { 
        InAppProduct product = null;

        Dictionary<string, object> eventParamsArg = new Dictionary<string, object>();
        eventParamsArg.Add("product", args.purchasedProduct.definition.id);

        if (InAppCons.producstData.TryGetValue(args.purchasedProduct.definition.id, out product)) {
            LCAnalytics.Event("ThemeSelector", "ProcessPurchaseSuccess", eventParamsArg);
        }
        else {
            LCAnalytics.Event("ThemeSelector", "ProcessPurchaseUnknown", eventParamsArg);
            return PurchaseProcessingResult.Complete;
        }
        
        // The upgrade is granted and AlertThemeSelector is told of the purchase only when the
        // product carries a receipt.
        if (args.purchasedProduct.hasReceipt) {
	        LCAnalytics.Event("ThemeSelector", "ProcessPurchaseHaveReceipt", eventParamsArg);
	        IxvenexData.upgradeLevel(product.productID, false);
	        AlertThemeSelector.PurchaseMade(product);
	        
	        Answers.LogPurchase(product.storeData.metadata.localizedPrice, product.storeData.metadata.isoCurrencyCode, true, product.customTitle, "NC", product.productID, null);
        }
        else {
	        LCAnalytics.Event("ThemeSelector", "ProcessPurchaseNoReceipt", eventParamsArg);        	
        }
        return PurchaseProcessingResult.Complete;
    }

    
    public void OnPurchaseFailed(Product product,  PurchaseFailureReason failureReason) {
        Dictionary<string, object> eventParams = new Dictionary<string, object>();
        eventParams.Add("product", product.definition.id);
        eventParams.Add("reason", failureReason.ToString());
        
        LCAnalytics.Event("ThemeSelector", "ProcessPurchaseFailed", eventParams);
        LCMicroAnalytics.CustomEvent(LCMicroAnalytics.EventEnum.PurchaseFailed, eventParams);
        // Code 1041 carries the store's failure reason in its message.
        AlertThemeSelector.PurchaseFailed(new LCInAppError(1041, "Unable to complete purchase: " + failureReason));
    }
}
