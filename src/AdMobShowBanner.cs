/*
 * Shows one configured banner when the object starts and hides it when the object is disabled,
 * requesting the banner first if it has not been requested yet.
 */
using UnityEngine;

public class AdMobShowBanner : MonoBehaviour {

	[HideInInspector]
	public GameObject SETUP;
	/// <summary>
	/// Index into the setup's Banners array.
	/// </summary>
	public int BannerNumber;

	void Start ()
	{
		if (SETUP.GetComponent<AdMobSetup>().AdMobEnabled)
		{
			if (AdMobStatic.BannerViews != null)
			{
				if (AdMobStatic.BannerViews[BannerNumber] != null)
				{
					AdMobStatic.BannerViews[BannerNumber].Show();
				}
				else
				{
					AdMobStatic.RequestBanner(BannerNumber);
					AdMobStatic.BannerViews[BannerNumber].Show();				
				}
			}
			else
			{
				// With no shared array yet, it builds the state from setup itself, so the banner
				// still shows without the caching component.
				AdMobStatic.Banners = SETUP.GetComponent<AdMobSetup>().Banners;
				AdMobStatic.BannerViews = new GoogleMobileAds.Api.BannerView[AdMobStatic.Banners.Length];

				AdMobStatic.RequestBanner(BannerNumber);
				AdMobStatic.BannerViews[BannerNumber].Show();	
			}
		}
	}

	void OnDisable ()
	{
		if (SETUP.GetComponent<AdMobSetup>().AdMobEnabled)
		{
			AdMobStatic.BannerViews[BannerNumber].Hide();
		}
	}
}
