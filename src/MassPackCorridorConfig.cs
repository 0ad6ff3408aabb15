/*
 * Stores server endpoint strings and one flag as serialized ScriptableObject fields, editable as a
 * Unity asset.
 */
using UnityEngine;

public class MassPackCorridorConfig : ScriptableObject
{
	public string serverUrl_;
	public string serverLoginUrl_;
	public string serverStoreUrl_;
	public string serverVerifyIapPurchaseUrl_;
	public string serverCollectDailyRewardUrl_;
	public bool isServerSendPlayerResult_;
	public string serverSendPlayerResultUrl_;
	public string serverStoreOffline_;
}
