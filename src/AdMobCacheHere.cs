/*
 * Copies the ad setup into the shared AdMobStatic state on Awake and requests every banner and
 * interstitial marked Precache, so show components later find them already requested. Nothing runs
 * unless AdMobEnabled is set.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdMobCacheHere : MonoBehaviour {

	[HideInInspector]
	public GameObject SETUP;

	int InterstitialCount;
	int BannersCount;

	void Awake ()
	{
		if (SETUP.GetComponent<AdMobSetup>().AdMobEnabled)
		{
			ReadSetup();
			CacheBanners();
			CacheInterstitials();
		}
	}

	void ReadSetup ()
	{
		AdMobStatic.Banners = SETUP.GetComponent<AdMobSetup>().Banners;
		AdMobStatic.Interstitials = SETUP.GetComponent<AdMobSetup>().Interstitials;
	}

	void CacheInterstitials ()
	{
		// Arrays are created only when missing, so a later instance keeps the existing ads but
		// still resets each counter below to its Repeat value.
		if (AdMobStatic.InterstitialAds == null)
		{
			AdMobStatic.InterstitialAds = new InterstitialAd[AdMobStatic.Interstitials.Length];
			AdMobStatic.InterstitialShowFrequences = new int[AdMobStatic.Interstitials.Length];
		}

		int i = 0;
		foreach (CachedInterstitial It in AdMobStatic.Interstitials)
		{
			AdMobStatic.InterstitialShowFrequences[i] = AdMobStatic.Interstitials[i].Repeat;

			if (It.Precache)
			{
				AdMobStatic.RequestInterstitial(i);
			}

			i++;
		}
	}
	
	void CacheBanners()
	{
		if (AdMobStatic.BannerViews == null)
		{
			AdMobStatic.BannerViews = new BannerView[AdMobStatic.Banners.Length];
		}

		// i follows the position in the setup array, which is the same index the show components
		// use as their ad number.
		int i = 0;
		foreach (CachedBanner Ba in AdMobStatic.Banners)
		{
			if (Ba.Precache)
			{
				AdMobStatic.RequestBanner(i);
			}

			i++;
		}
	}
}
