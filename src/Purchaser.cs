/*
 * Connects the in-app store to the game's IAP package configuration. While enabled it listens to
 * store events, copies retrieved prices and coin amounts into the configured packages, and raises
 * IAPPackagePurchased for each validated purchase. Purchases are gated by
 * failedToRetrieveValidProductInfos, which only a complete, valid product-info pass clears. The
 * isPurchasing and error properties change together with SetChanged, so bound components such as
 * the in-progress window and the error binding refresh. Product info that arrived before the
 * configuration service is processed once the configuration change is seen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TordeRel;
using System.Linq;
using System.Text.RegularExpressions;
using InAppStore = TordeRel.InAppStore;

public class Purchaser : SingletonInitializationBehaviour<Purchaser>
{
	public delegate void IAPPackagePurchaseHandler( IAPPackageConfiguration iapPackageConfiguration, bool restorePurchase, int revenueInCents, 
	                                               string itemId, string receipt, string signature);
	
	private const string purchaseErrorMessage = "Purchase failed!";
	
	Configuration configuration;
	bool failedToRetrieveValidProductInfos;
	/// <summary>
	/// Set in AwakeEx when product info already exists, so that OnServiceChanged processes it once
	/// the configuration service is available; it is cleared after that one call.
	/// </summary>
	bool invokeOnProductInfosObtained;

	public event IAPPackagePurchaseHandler IAPPackagePurchased;
	
	public bool isPurchasing { get; private set; }
	public string error { get; private set; }
	
	protected override IEnumerable AwakeEx()
	{
		if (InAppStore.InAppStore.wasProductInfoObtained)
		{
			invokeOnProductInfosObtained = true;
		}
		
		return WaitAll(base.AwakeEx(), GetService(out configuration));
	}
	
	protected override void OnEnableEx ()
	{
		base.OnEnableEx ();
		
		InAppStore.InAppStore.OnProductInfoObtain_Success += OnProductInfosObtained;
		InAppStore.InAppStore.OnProductInfoUpdate_Success += OnProductInfosObtained;
		InAppStore.InAppStore.OnProductInfoObtain_Failure += OnProductInfoObtainFailure;
		InAppStore.InAppStore.OnProductPurchaseValidationSucceeded += OnPurchaseSucceeded;
		InAppStore.InAppStore.OnProductPurchase_Failure += OnPurchaseFailed;
		InAppStore.InAppStore.OnProductPurchaseValidationFailed += OnPurchaseValidationFailed;
		
		if (InAppStore.InAppStore.wasProductInfoObtained)
		{
			OnProductInfosObtained();
		}
		
		// Successful purchases already held by the store are replayed on each enable, and they are
		// dropped while product info is marked invalid.
		foreach (var p in InAppStore.InAppStore.GetAllSuccessfulProductPurchases())
		{
			OnPurchaseSucceeded(p.product, p.info);
		}
	}
	
	protected override void OnDisableEx ()
	{
		base.OnDisableEx ();
		
		InAppStore.InAppStore.OnProductInfoObtain_Success -= OnProductInfosObtained;
		InAppStore.InAppStore.OnProductInfoUpdate_Success -= OnProductInfosObtained;
		InAppStore.InAppStore.OnProductInfoObtain_Failure -= OnProductInfoObtainFailure;
		InAppStore.InAppStore.OnProductPurchaseValidationSucceeded -= OnPurchaseSucceeded;
		InAppStore.InAppStore.OnProductPurchase_Failure -= OnPurchaseFailed;
		InAppStore.InAppStore.OnProductPurchaseValidationFailed -= OnPurchaseValidationFailed;
	}

	protected override void OnServiceChanged ()
	{
		base.OnServiceChanged ();
		
		if (HasChanged(configuration))
		{
		    if (invokeOnProductInfosObtained)
		    {
				OnProductInfosObtained();
				invokeOnProductInfosObtained = false;
		    }
		}
	}
	
	private void OnProductInfoObtainFailure(string error)
	{
		Debug.Log("Failed to retrieve IAP product infos: " + error);
		
		failedToRetrieveValidProductInfos = true;
	}
	
	private void OnProductInfosObtained()
	{
		// Set first so that every early return below leaves purchases blocked; only the final
		// count check clears it.
		failedToRetrieveValidProductInfos = true;
		
		var products = InAppStore.InAppStore.GetProducts();
		var features = InAppStore.InAppStore.GetSupportedFeatures();

		if (products == null)
		{
			Debug.LogWarning("No IAPs retrieved");
			return;
		}
		
		int numValidPackages = 0;
		
		var iapPackagesCopy = configuration.iAPPackageConfigurations.ToArray();

		for (int i = 0; i < products.Length; ++i)
		{
			var product = products[i];
			
			if (product.info == null)
			{
				Debug.LogWarning("No valid info for IAP " + product.productID + " retrieved");
			}
			else if ((features.canRetrieveProductPrice && product.info.price <= 0) ||
			         (features.canRetrieveProductPriceCurrencyCode && string.IsNullOrEmpty(product.info.currencyCode)))
			{
				Debug.LogWarning("Invalid IAP retrieved: " + product.productID);
				// One product with a non-positive price or a missing currency code ends the whole
				// pass, so no later product is applied and purchases stay blocked.
				return;
			}
			else
			{
				var iapPackage = iapPackagesCopy.FirstOrDefault(p => p.id == product.productID);

				if (iapPackage != null)
				{
					if (features.canRetrieveProductPrice)
					{
						iapPackage.cost.currencyCode = product.info.currencyCode;
						iapPackage.cost.formattedPrice = product.info.formattedPrice;
						iapPackage.cost.Value = product.info.price;
					}
	
					switch(iapPackage.iapPackageType)
					{
					case IAPPackageConfiguration.IAPPackageType.COINS:
						ProcessCoinPackage(product, features, iapPackage);
						++numValidPackages;
						break;
					}
				}
			}
		}

		var coinPackages = iapPackagesCopy.Where(x => x.iapPackageType == IAPPackageConfiguration.IAPPackageType.COINS);

		Debug.Log(coinPackages.Aggregate("Coins assigned to coin packages:\n",
			(accumulate, c) => accumulate + "  " + c.id + " " + c.amount + "\n"));

        // Only COINS packages are compared: with three coin packages configured but two matched to
        // valid products, 2 differs from 3 and purchases stay blocked.
        if (numValidPackages == coinPackages.Count())
		{
			failedToRetrieveValidProductInfos = false;
		}
		else
		{
			Debug.LogWarning("Invalid IAP products retrieved");
		}
	}
	
	private void ProcessCoinPackage( InAppStore.InAppStoreProduct product, InAppStore.InAppStoreImplementationFeatures features,  IAPPackageConfiguration package)
	{
		// A store-reported amount wins when the store supports it and it is positive; otherwise
		// the description is parsed, and a result of zero keeps the configured amount.
		if (features.canRetrieveVirtualCurrencyAmount && product.info.amount > 0)
		{
			package.amount = product.info.amount;
		}
		else
		{
			int amount = TryToGetAmountFromProductInfo(product);
			
			if (amount > 0)
			{
				package.amount = amount;
			}
		}
	}
	
	private int TryToGetAmountFromProductInfo( InAppStore.InAppStoreProduct product )
	{
		int amount;
		
		if ( TryToGetAmountFromString(product.info.description, out amount) )
		{
			return amount;
		}

		Debug.LogWarning("Could not parse number of coins from info of product " + product.productID + " (" + product.info.title + ").");

		return 0;
	}
	
	/// <summary>
	/// Digit-group separators are removed before matching, so '1,000 Coins' becomes '1000 Coins'
	/// and yields 1000. A comma that is not between digits stays, so '5, plus 10' yields 5, the
	/// first run of digits. A run too long for int fails TryParse and returns false with amount 0.
	/// </summary>
	internal static bool TryToGetAmountFromString( string txt, out int amount )
	{
		string extract = string.Empty;
		
		for ( int i = 0; i < txt.Length; ++i )
		{
			char c = txt[i];
			char p = i > 0 ? txt[i - 1] : ' ';
			char n = i < txt.Length - 1 ? txt[i + 1] : ' ';
			
			if ((c == '.' || c == ',') && (char.IsDigit(p) && char.IsDigit(n)))
			{
				continue;
			}
			
			extract += c;
		}
		
		Match m = Regex.Match(extract, @"(\d+)", RegexOptions.IgnoreCase);

		if (m.Success && int.TryParse(m.Groups[1].Value, out amount))
		{
			return true;
		}
		
		amount = 0;
		return false;
	}
	
	public void Purchase( string productId )
	{
		if (isPurchasing)
		{
			Debug.LogError("Can not purchase as other purchase is still in progress");
			return;
		}
		
		if (failedToRetrieveValidProductInfos)
		{
			Debug.LogWarning("Disallow purchase because no valid IAP infos were received");
			return;
		}
		
		// Set before calling the store, so a second Purchase call during the same purchase is
		// refused.
		isPurchasing = true;
		InAppStore.InAppStore.Purchase(productId);

		SetChanged();
	}
	
	private void OnPurchaseSucceeded( InAppStore.InAppStoreProduct product, InAppStore.InAppStorePurchaseInfo purchaseInfo )
	{
		// Ignore old purchases if IAP infos could not be retrieved to calculate monetary value correctly and avoid crash
		if (failedToRetrieveValidProductInfos)
		{
			return;
		}
		
		Debug.Log("Purchase of " + product.productID + " succeeded.");
		
		int moneySpentInCents = 0; // restored purchases
		
		if (!purchaseInfo.restoredPurchase && product.info != null)
		{
			// Net revenue in currency units becomes cents by truncation, e.g. 4.567 gives 456;
			// restored purchases and products without info report 0.
			moneySpentInCents = (int)(product.info.netRevenue * 100);
		}
		
		IAPPackageConfiguration package = configuration.iAPPackageConfigurations.FirstOrDefault(p => p.id == product.productID);
		
		if (package != null && IAPPackagePurchased != null)
		{
			IAPPackagePurchased(package, purchaseInfo.restoredPurchase, moneySpentInCents, 
			                    product.productID, purchaseInfo.receipt, purchaseInfo.signature);
		}
		else
		{
			Debug.LogWarning("Could not find product with id " + product.productID.Quoted() + " to apply as coin package!");
		}

		// Reset even when no package or no subscriber was found, so the in-progress window closes.
		isPurchasing = false;

		SetChanged();
	}
	
	private static string GetPurchaseId(InAppStore.InAppStoreProduct product, string token)
	{
		if (string.IsNullOrEmpty(token))
		{
			return product.productID;
		}
		else
		{
			return token;
		}
	}

	private void OnPurchaseValidationFailed(InAppStore.InAppStoreProduct product, InAppStore.InAppStorePurchaseInfo info)
	{
		OnPurchaseFailed(product, "Validation failed");
	}
	
	private void OnPurchaseFailed(InAppStore.InAppStoreProduct product, string error)
	{
		// The product may be null here. The store's error text is only logged, while error always
		// receives the fixed message.
		Debug.Log("Purchase of " + (product == null ? null : product.productID) + " failed: " + error);

		this.error = purchaseErrorMessage;
		isPurchasing = false;

		SetChanged();
	}
	
	public void ConfirmErrorMessage()
	{
		// Clearing error notifies listeners, so the error binding can hide the message; SetChanged
		// runs even if no error was set.
		if (error != null)
		{
			error = null;
		}

		SetChanged();
	}
}
