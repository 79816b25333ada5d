/*
 * Holds the inspector-set ad configuration: a master switch plus per-slot interstitial and banner
 * settings, reached by the AdMob components through their SETUP object.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

class AdMobSetup : MonoBehaviour {

	public bool AdMobEnabled;
	public CachedInterstitial [] Interstitials;
	public CachedBanner [] Banners;
}

[Serializable]
public class CachedInterstitial
{
	/// <summary>
	/// Read by the interstitial show logic as a turn count: -1 means once per run, 0 means every
	/// call, and larger values space shows out.
	/// </summary>
	public int Repeat;
	public bool Precache = true;
	public string AndroidInterstitial = String.Empty;
	public string iOSInterstitial = String.Empty;
}

[Serializable]
public class CachedBanner
{
	public AdPosition BannerPosition;
	public BannerSizes AdSize;
	public bool Precache = true;
	public string AndroidBanner = String.Empty;
	public string iOSBanner = String.Empty;
}
