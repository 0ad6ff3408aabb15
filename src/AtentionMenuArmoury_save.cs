/*
 * On enable, zeroes the Aten_Products and Aten_Coins preferences for the flags set, so
 * AtentionMenuArmoury's checks for 1 fail.
 */
using UnityEngine;

public class AtentionMenuArmoury_save : MonoBehaviour {
	public bool Products;
	public bool Guns;
	public bool Coins;
	
	void OnEnable() {
		if(Products) {
			PreviewLabs.PlayerPrefs.SetInt("Aten_Products", 0);	
		}
		if(Guns) {
			
		}
		if(Coins) {	
			PreviewLabs.PlayerPrefs.SetInt("Aten_Coins", 0);	
		}
	}
}
