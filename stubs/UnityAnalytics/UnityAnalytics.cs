// Stand-in for Unity Analytics (UnityEngine.Cloud.Analytics): events go nowhere.
using System.Collections.Generic;

namespace UnityEngine.Cloud.Analytics
{
	public static class UnityAnalytics
	{
		public static void StartSDK(string appId) { }
		public static void Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature) { }
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) { }
	}
}
