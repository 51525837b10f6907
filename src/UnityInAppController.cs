using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public class UnityInAppController : MonoBehaviour, IStoreListener
{

    public enum ProductList
    {
        allin,
        removeads,
        unlockworkshopslots,
        unlockworkshopdecals,
        accelo,
        actros,
        atego,
        atron,
        axor,
        mb1518
    }

	// Start is called before the first frame update
	void Start()
	{
		if (storeController == null)
		{
			// Begin to configure our connection to Purchasing
			InitializePurchasing();
	    }
    }
    
	public static IStoreController storeController;
	private static IExtensionProvider extensionProvider;

    public static Dictionary<string, decimal> dictionaryOfProfit;
    
	public void InitializePurchasing()
	{
		if (IsInitialized())
			return;
		
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        builder.AddProduct(PlatformConfig.bundleID + "." + ProductList.allin, ProductType.NonConsumable);
        builder.AddProduct(PlatformConfig.bundleID + "." + ProductList.removeads, ProductType.NonConsumable);
        builder.AddProduct(PlatformConfig.bundleID + "." + ProductList.unlockworkshopslots, ProductType.NonConsumable);
        builder.AddProduct(PlatformConfig.bundleID + "." + ProductList.unlockworkshopdecals, ProductType.NonConsumable);
        builder.AddProduct(PlatformConfig.bundleID + "." + ProductList.accelo, ProductType.NonConsumable);
        builder.AddProduct(PlatformConfig.bundleID + "." + ProductList.actros, ProductType.NonConsumable);
        builder.AddProduct(PlatformConfig.bundleID + "." + ProductList.atego, ProductType.NonConsumable);
        builder.AddProduct(PlatformConfig.bundleID + "." + ProductList.atron, ProductType.NonConsumable);
        builder.AddProduct(PlatformConfig.bundleID + "." + ProductList.axor, ProductType.NonConsumable);
        builder.AddProduct(PlatformConfig.bundleID + "." + ProductList.mb1518, ProductType.NonConsumable);
        
		UnityPurchasing.Initialize(this, builder);

        dictionaryOfProfit = new Dictionary<string, decimal>();
        dictionaryOfProfit.Add(PlatformConfig.bundleID + "." + ProductList.allin, Convert.ToDecimal(0.45));
        dictionaryOfProfit.Add(PlatformConfig.bundleID + "." + ProductList.removeads, Convert.ToDecimal(0.17));
        dictionaryOfProfit.Add(PlatformConfig.bundleID + "." + ProductList.unlockworkshopslots, Convert.ToDecimal(0.17));
        dictionaryOfProfit.Add(PlatformConfig.bundleID + "." + ProductList.unlockworkshopdecals, Convert.ToDecimal(0.17));
        dictionaryOfProfit.Add(PlatformConfig.bundleID + "." + ProductList.accelo, Convert.ToDecimal(0.17));
        dictionaryOfProfit.Add(PlatformConfig.bundleID + "." + ProductList.actros, Convert.ToDecimal(0.52));
        dictionaryOfProfit.Add(PlatformConfig.bundleID + "." + ProductList.atego, Convert.ToDecimal(0.35));
        dictionaryOfProfit.Add(PlatformConfig.bundleID + "." + ProductList.atron, Convert.ToDecimal(0.35));
        dictionaryOfProfit.Add(PlatformConfig.bundleID + "." + ProductList.axor, Convert.ToDecimal(0.52));
        dictionaryOfProfit.Add(PlatformConfig.bundleID + "." + ProductList.mb1518, Convert.ToDecimal(0.35));
    }
    
	private bool IsInitialized()
	{
		return storeController != null && extensionProvider != null;
	}

	public string GetLocalizedPrice(string productId)
	{
		foreach (var item in storeController.products.all)
		{
			if (productId==item.definition.id)
			{
				return item.metadata.localizedPriceString;
			}
		}
		
		return string.Empty;
	}
    
	public void BuyProductID(string productId)
	{
		// If Purchasing has been initialized ...
		if (IsInitialized())
		{
			// ... look up the Product reference with the general product identifier and the Purchasing 
			// system's products collection.
			Product product = storeController.products.WithID(productId);
            
			// If the look up found a product for this device's store and that product is ready to be sold ... 
			if (product != null && product.availableToPurchase)
			{
				Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
				storeController.InitiatePurchase(product);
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
    
	// Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
	// Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
	public void RestorePurchases()
	{
		// If Purchasing has not yet been set up ...
		if (!IsInitialized())
		{
			Debug.Log("RestorePurchases FAIL. Not initialized.");
			return;
		}
    
		// If we are running on an Apple device ... 
		if (Application.platform == RuntimePlatform.IPhonePlayer || 
		    Application.platform == RuntimePlatform.OSXPlayer)
		{
			// ... begin restoring purchases
			Debug.Log("RestorePurchases started ...");
            
			// Fetch the Apple store-specific subsystem.
			var apple = extensionProvider.GetExtension<IAppleExtensions>();
			// Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
			// the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
			apple.RestoreTransactions((result) => {
				// The first phase of restoration. If no more responses are received on ProcessPurchase then 
				// no purchases are available to be restored.
				Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		}
		else
		{
			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}
    
	//
	// --- IStoreListener
	//
	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		// Purchasing has succeeded initializing. Collect our Purchasing references.
		Debug.Log("OnInitialized: PASS");
        
		// Overall Purchasing system, configured with products for this application.
		storeController = controller;
		// Store specific subsystem, for accessing device-specific store features.
		extensionProvider = extensions;
	}
    
    
	public void OnInitializeFailed(InitializationFailureReason error)
	{
		// Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
	}
    
    
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
        InAppManager.Finished(args.purchasedProduct.definition.id);
		return PurchaseProcessingResult.Complete;
	}
    
	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
        InAppManager.Failed(product.definition.id);
		// A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
		// this reason with the user to guide their troubleshooting actions.
		Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
	}
}
