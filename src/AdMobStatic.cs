using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Shared ad state: the setup entries and the ads made from them, one slot per entry.
/// </summary>
public static class AdMobStatic {

	public static CachedBanner [] Banners;
	public static CachedInterstitial [] Interstitials;
	public static BannerView [] BannerViews;
	public static InterstitialAd [] InterstitialAds;
	public static int [] InterstitialShowFrequences;
	public static Dictionary<int, GameObject> CurrentInterstitials = new Dictionary<int, GameObject>();

	static readonly AdSize [] AdSizes = {AdSize.Banner, AdSize.MediumRectangle, AdSize.IABBanner, AdSize.Leaderboard, AdSize.SmartBanner};

	/// <summary>
	/// Fills slot Number before loading; the banner stays hidden until AdMobShowBanner shows it.
	/// </summary>
	public static void RequestBanner (int Number)
	{
		CachedBanner Ba = Banners[Number];
		string AdUnitId = Application.platform == RuntimePlatform.IPhonePlayer ? Ba.iOSBanner : Ba.AndroidBanner;
		BannerViews[Number] = new BannerView(AdUnitId, AdSizes[(int)Ba.AdSize], Ba.BannerPosition);
		BannerViews[Number].LoadAd(new AdRequest.Builder().Build());
		BannerViews[Number].Hide();
	}

	public static void RequestInterstitial (int Number)
	{
		CachedInterstitial It = Interstitials[Number];
		string AdUnitId = Application.platform == RuntimePlatform.IPhonePlayer ? It.iOSInterstitial : It.AndroidInterstitial;
		InterstitialAds[Number] = new InterstitialAd(AdUnitId);
		InterstitialAds[Number].LoadAd(new AdRequest.Builder().Build());
	}
}

/// <summary> The banner sizes of the SDK, in the order of AdMobStatic.AdSizes. </summary>
public enum BannerSizes {
	Banner,
	MediumRectangle,
	IABBanner,
	Leaderboard,
	SmartBanner
}
