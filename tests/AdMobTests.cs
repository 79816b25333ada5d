/*
 * Tests the AdMob scripts by reading what the ads library prints. Setup places a SETUP object with
 * two banners and two interstitials, where the second of each has Precache false. Each test then
 * places the script under test and checks which ads Output shows as loaded, shown or hidden.
 */
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

public class AdMobTests : Harness {

	/// <summary>
	/// The first banner is a Leaderboard at Top, which is why the expected lines end in
	/// "Leaderboard Top".
	/// </summary>
	static GameObject Setup (bool Enabled, int Repeat = 0)
	{
		return Place<AdMobSetup>("SETUP", S => {
			S.AdMobEnabled = Enabled;
			S.Banners = new [] {
				new CachedBanner {AndroidBanner = "and-b0", iOSBanner = "ios-b0", AdSize = BannerSizes.Leaderboard, BannerPosition = AdPosition.Top},
				new CachedBanner {AndroidBanner = "and-b1", iOSBanner = "ios-b1", Precache = false}};
			S.Interstitials = new [] {
				new CachedInterstitial {AndroidInterstitial = "and-i0", iOSInterstitial = "ios-i0", Repeat = Repeat},
				new CachedInterstitial {AndroidInterstitial = "and-i1", iOSInterstitial = "ios-i1", Precache = false}};
		}).gameObject;
	}

	[Fact]
	public void PrecachesTheMarkedAdsWithThePlatformsIds ()
	{
		// IPhonePlayer makes AdMobStatic pick the iOS unit ids.
		Application.platform = RuntimePlatform.IPhonePlayer;
		GameObject SETUP = Setup(true);
		Place<AdMobCacheHere>("Cache", C => C.SETUP = SETUP);

		Assert.Equal(new [] {"[AdMob] loaded banner ios-b0 Leaderboard Top", "[AdMob] loaded interstitial ios-i0"},
			Output.ToString().Split('\n').Where(L => L.StartsWith("[AdMob] loaded")).Select(L => L.Trim()));
		// Entries with Precache false leave their slots null.
		Assert.Null(AdMobStatic.BannerViews[1]);
		Assert.Null(AdMobStatic.InterstitialAds[1]);
	}

	[Fact]
	public void PrecachesNothingWhenAdMobIsOff ()
	{
		GameObject SETUP = Setup(false);
		Place<AdMobCacheHere>("Cache", C => C.SETUP = SETUP);

		Assert.DoesNotContain("[AdMob]", Output.ToString());
		// With AdMob off, not even the arrays are made.
		Assert.Null(AdMobStatic.BannerViews);
	}

	[Fact]
	public void BannerIsShownOnStartAndHiddenWhenDisabled ()
	{
		GameObject SETUP = Setup(true);
		AdMobShowBanner Banner = Place<AdMobShowBanner>("Banner", B => B.SETUP = SETUP);
		Assert.DoesNotContain("shown", Output.ToString());

		// The banner only shows in Start, which runs on the first frame, not when it is placed.
		Engine.Frame();
		Assert.EndsWith("[AdMob] shown banner and-b0 Leaderboard Top", Output.ToString().Trim());
		// Deactivating the object sends OnDisable, and the test expects that to hide the banner.
		Banner.gameObject.SetActive(false);
		Assert.EndsWith("[AdMob] hidden banner and-b0 Leaderboard Top", Output.ToString().Trim());
	}

	/// <summary>
	/// Each digit of Turns is one call: 1 means shown. Repeat −1 shows only the first call, 0 shows
	/// every call, and 3 shows calls 1, 4 and 7. In the last row the first call finds an unloaded
	/// ad, so the show moves to the second call.
	/// </summary>
	[Theory]
	[InlineData(-1, "10000000", false)]
	[InlineData(0, "11111111", false)]
	[InlineData(3, "10010010", false)]
	[InlineData(-1, "01000000", true)]
	public void InterstitialIsShownOnTheTurnsThatRepeatGives (int Repeat, string Turns, bool LoadsAfterFirstCall)
	{
		GameObject SETUP = Setup(true, Repeat);
		Place<AdMobCacheHere>("Cache", C => C.SETUP = SETUP);
		AdMobShowInterstitial Interstitial = Place<AdMobShowInterstitial>("Interstitial", I => I.SETUP = SETUP);
		// This ad has the same id but stays unloaded until the test calls LoadAd after the first
		// call.
		InterstitialAd Loading = new InterstitialAd("and-i0");
		if (LoadsAfterFirstCall) AdMobStatic.InterstitialAds[0] = Loading;

		string Shown = "";
		for (int Call = 0; Call < Turns.Length; Call++)
		{
			// Output is sliced from here, so only what this one call printed is checked.
			int Before = Output.ToString().Length;
			Interstitial.ShowInterstitial();
			string Said = Output.ToString().Substring(Before);
			Shown += Said.Contains("[AdMob] shown interstitial and-i0") ? "1" : "0";
			// A show is followed by the next request.
			Assert.Equal(Said.Contains("shown"), Said.Contains("loaded interstitial and-i0"));
			if (Call == 0 && LoadsAfterFirstCall) Loading.LoadAd(new AdRequest.Builder().Build());
		}
		Assert.Equal(Turns, Shown);
	}
}
