using UnityEngine;
using System;
using System.Runtime.InteropServices;

public class MassPackAppleWatch : MonoBehaviour
{
	#if UNITY_IPHONE
	[DllImport ("__Internal")]
	private static extern void MPAppleWatchSaveSharedData(string _groupName, string _dataName, string _data);

	[DllImport ("__Internal")]
	private static extern System.IntPtr MPAppleWatchLoadSharedData(string _groupName, string _dataName);
	#endif

	public static void SaveSharedDataAsString(string _groupName, string _dataName, string _data)
	{
		if (_data == null) {
			return;
		}

		#if UNITY_IPHONE && !UNITY_EDITOR
		MPAppleWatchSaveSharedData(_groupName, _dataName, _data);
		#endif
	}

	public static string LoadSharedDataAsString(string _groupName, string _dataName)
	{
		#if UNITY_IPHONE && !UNITY_EDITOR
		System.IntPtr pointer = MPAppleWatchLoadSharedData (_groupName, _dataName);
		if (pointer == IntPtr.Zero) {
			return null;
		} else {
			if (Application.platform == RuntimePlatform.IPhonePlayer) {
				return Marshal.PtrToStringAnsi (pointer);
			} else {
				return Marshal.PtrToStringAuto (pointer);
			}
		}
		#endif

		return null;
	}
}
