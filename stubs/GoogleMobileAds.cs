// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): no ads are served; LoadAd marks the
// ad loaded, and loads, shows and hides are printed with the ad unit id.
using System;

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Top, Bottom }

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize("Banner");
		public static readonly AdSize MediumRectangle = new AdSize("MediumRectangle");
		public static readonly AdSize IABBanner = new AdSize("IABBanner");
		public static readonly AdSize Leaderboard = new AdSize("Leaderboard");
		public static readonly AdSize SmartBanner = new AdSize("SmartBanner");
		readonly string Name;

		AdSize (string name) { Name = name; }
		public override string ToString () { return Name; }
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build () { return new AdRequest(); }
		}
	}

	public class BannerView
	{
		readonly string Description;

		public BannerView (string adUnitId, AdSize adSize, AdPosition position) { Description = "banner " + adUnitId + " " + adSize + " " + position; }
		public void LoadAd (AdRequest request) { Console.WriteLine("[AdMob] loaded " + Description); }
		public void Show () { Console.WriteLine("[AdMob] shown " + Description); }
		public void Hide () { Console.WriteLine("[AdMob] hidden " + Description); }
	}

	public class InterstitialAd
	{
		readonly string AdUnitId;
		bool Loaded;

		public InterstitialAd (string adUnitId) { AdUnitId = adUnitId; }

		public void LoadAd (AdRequest request)
		{
			// Here LoadAd marks the ad loaded at once, with no request. In the real SDK, loading
			// is asynchronous and IsLoaded stays false until an ad arrives.
			Loaded = true;
			Console.WriteLine("[AdMob] loaded interstitial " + AdUnitId);
		}

		public bool IsLoaded () { return Loaded; }
		public void Show () { Console.WriteLine("[AdMob] shown interstitial " + AdUnitId); }
	}
}
