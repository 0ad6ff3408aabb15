// Stand-in for the in-app purchase plugin (IAP, IAPProduct, GooglePurchase, AmazonReceipt, GoogleIAB, AmazonIAPManager): no billing service, every purchase unpaid.
using System;
using System.Collections.Generic;
using UnityEngine;

public class IAPProduct
{
	public string productId;
	public string title;
	public string price;
	public string description;
	public string currencyCode;
}

public class GooglePurchase
{
	public string originalJson;
	public string signature;
}

public class AmazonReceipt
{
	public string token;
}

public static class GoogleIAB
{
	/// <summary>
	/// The argument is ignored, so turning verification on changes nothing here.
	/// </summary>
	public static void setAutoVerifySignatures(bool shouldVerify) { }
}

public class AmazonIAPManager : MonoBehaviour
{
}

public static class IAP
{
	const string Unavailable = "billing unavailable";

	public static string amazonUserId_;

	public static void SetAmazonIAP() { }

	public static void init(string androidPublicKey, Action<bool> completionHandler)
	{
		if (completionHandler != null) completionHandler(false);
	}

	// no billing service: no product list
	public static void requestProductData(string[] iosProductIdentifiers, string[] androidSkus, Action<List<IAPProduct>> completionHandler)
	{
		completionHandler(null);
	}

	public static void purchaseConsumableProduct(string productId, Action<bool, string, string> completionHandler)
	{
		completionHandler(false, Unavailable, null);
	}

	public static void purchaseNonconsumableProduct(string productId, Action<bool, string, string> completionHandler)
	{
		completionHandler(false, Unavailable, null);
	}

	public static GooglePurchase GetGooglePurchaseFromPlatformId(string productId) { return null; }
	public static AmazonReceipt GetAmazonPurchaseFromPlatformId(string productId) { return null; }

	// nothing bought: one answer without a product, as a failed restore gives
	public static void restoreCompletedTransactionsAndroid(string[] skus, Action<string, string, string> callback)
	{
		callback(null, Unavailable, null);
	}

	public static void restoreCompletedTransactionsAmazon(string[] skus, Action<string, string, string> callback)
	{
		callback(null, Unavailable, null);
	}
}
