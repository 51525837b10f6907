/*
 * A persistent front end for in-app purchases that adds a UnityInAppController to its own object
 * and routes price lookups, purchases and restores to it. Short product names become store ids by
 * lowercasing them and prefixing PlatformConfig.bundleID and a dot. Ownership and currency
 * balances live in PlayerPrefs. When a purchase is reported, Finished records ownership and calls
 * AdController for ad-removing products. It then re-checks whether every product is owned,
 * notifies onPurchaseFinished and logs the sale with Answers. The static methods go through
 * Instance, so Awake must have run first.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

using Fabric.Answers;

using System.IO;

public class InAppManager : MonoBehaviour
{

	public delegate void OnPurchaseFinished(string bundleId);

	/// <summary>
	/// This is set in Awake, so the last InAppManager to wake replaces any earlier one.
	/// </summary>
	public static InAppManager Instance;
	
	public string[] listOfFreeProducts;

	public OnPurchaseFinished onPurchaseFinished;

	private UnityInAppController unityInAppController;
	
	// Use this for initialization
	public void Awake()
	{
		DontDestroyOnLoad(gameObject);
	
		unityInAppController = gameObject.AddComponent<UnityInAppController>();

		Instance = this;
	}

	private static StreamWriter streamWriter = null;

	/// <summary>
	/// For example "Axor" becomes bundleID followed by ".axor".
	/// </summary>
	public static string GetProductBundleId(string productId)
	{
        productId = productId.ToLower();
        return PlatformConfig.bundleID +"." + productId;
	}

	void Start()
	{
		DontDestroyOnLoad(gameObject);
	}

	public static string GetProductPrice(string productId)
	{
        // The full id is needed because GetLocalizedPrice matches it against store product ids and
        // returns an empty string when none match.
        productId = GetProductBundleId(productId).ToLower();
		return Instance.unityInAppController.GetLocalizedPrice(productId);
	}
	
	public static void StartPurchase(string productId)
	{
        productId = productId.ToLower();
        
        Instance.unityInAppController.BuyProductID(GetProductBundleId(productId));		
	}

	public static void RestoreAllPurchases()
	{
		Instance.unityInAppController.RestorePurchases();
	}	

	public static void CreditBalance(string balance,int value)
	{
		// PlayerPrefs.GetInt returns 0 for a missing key, so a balance that was never set starts
		// from zero.
		int newValue = PlayerPrefs.GetInt(balance) + value;
		
		PlayerPrefs.SetInt(balance,newValue);
	}

	public static void DebitBalance(string balance,int value)
	{
		int newValue = PlayerPrefs.GetInt(balance) - value;
		
		// Debits stop at zero: a balance of 3 debited by 5 is stored as 0.
		if(newValue < 0) newValue = 0;
		
		PlayerPrefs.SetInt(balance,newValue);
	}
	
	public static int GetCurrencyBalance(string balance)
	{			
		return PlayerPrefs.GetInt(balance);
	}

    /// <summary>
    /// This is the prefix for ownership keys: a product counts as owned when PlayerPrefs holds 1
    /// under "OWN" followed by its full store id.
    /// </summary>
    static string OWN = "OWN";

    static bool CheckHaveAllProducts()
    {
        // Every store product except allin must be owned. The bundleID and dot are stripped from
        // its id so OwnProduct can rebuild the full id. Once all are owned, allin is marked owned
        // as well.
        foreach (var item in UnityInAppController.storeController.products.all)
        {
            if (item.definition.id != GetProductBundleId(UnityInAppController.ProductList.allin.ToString()))
            {
                if (!OwnProduct(item.definition.id.Substring(PlatformConfig.bundleID.Length + 1)))
                    return false;
            }
        }

        PlayerPrefs.SetInt(OWN + PlatformConfig.bundleID + "." + UnityInAppController.ProductList.allin.ToString(), 1);
        return true;
    }

	public static void SetProductAsOwned(string bundleId)
	{
        PlayerPrefs.SetInt(OWN  + bundleId, 1);
        CheckHaveAllProducts();
	}

	public static bool OwnProduct(string productId)
	{
        productId = productId.ToLower();

        // Names in listOfFreeProducts count as owned whatever PlayerPrefs holds, and the
        // comparison ignores case.
        foreach (var item in Instance.listOfFreeProducts)
        {
            if(productId == item.ToLower())
                return true;
        }

        bool valid = PlayerPrefs.GetInt(OWN + GetProductBundleId(productId)) == 1;

        return valid;
	}

	public static void SetAllProductAsOwned()
	{
        foreach (var item in UnityInAppController.storeController.products.all)
        {
            // Full store ids are passed here, and each call also reruns CheckHaveAllProducts.
            SetProductAsOwned(item.definition.id);
        }
	}

	public static void Finished(string bundleId)
	{
        if (bundleId == GetProductBundleId(UnityInAppController.ProductList.allin.ToString()))
        {
            SetAllProductAsOwned();
            AdController.OnBuyNoAds();
        }
        else if (bundleId == GetProductBundleId(UnityInAppController.ProductList.removeads.ToString()))
        {
            SetProductAsOwned(bundleId);
            AdController.OnBuyNoAds();
        }
        else
        {
            SetProductAsOwned(bundleId);
        }
        

        // Running this again means buying the last missing item also marks allin as owned.
        CheckHaveAllProducts();

		if (Instance.onPurchaseFinished != null)
			Instance.onPurchaseFinished(bundleId);

        // The revenue is looked up by indexing dictionaryOfProfit directly, so the bundle id must
        // have an entry there.
        Answers.LogPurchase(UnityInAppController.dictionaryOfProfit[bundleId], "USD", true, bundleId);

	}

	public static void Failed(string bundleId)
	{
      
	}
}
