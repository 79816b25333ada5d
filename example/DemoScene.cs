/*
 * Builds the demo's object tree in code: the AdMob setup and the three ad scripts that point at
 * it, the cross-promo objects, a Canvas with the push panel, coin and cross-link panels, the
 * push-message object, and a camera with two clickable boxes. Obj makes every object inactive, so
 * AddComponent wakes no script before Build assigns its fields. Objects made with Active false
 * stay off until other scripts turn them on. Since file names are appended to ServerUrl directly,
 * it must end with a slash.
 */
using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene the scripts expect, as a Unity scene would hold it: each object is filled while
/// inactive, then the active ones wake in order.
/// </summary>
public static class DemoScene {

	/// <summary>
	/// Objects are queued in creation order, so the final loop wakes them in that order. It is
	/// cleared after use, so a second Build starts empty.
	/// </summary>
	static readonly List<GameObject> ToActivate = new List<GameObject>();

	public static void Build (string ServerUrl)
	{
		// This is set before any object exists, so it is in place before the activation loop wakes
		// a script.
		CrosspromoStatic.BaseUrl = ServerUrl;

		GameObject SETUP = Obj("SETUP");
		AdMobSetup AdMob = SETUP.AddComponent<AdMobSetup>();
		AdMob.AdMobEnabled = true;
		// SmartBanner is value 4 of BannerSizes, which indexes AdSize.SmartBanner in
		// AdMobStatic.AdSizes.
		AdMob.Banners = new [] {new CachedBanner {BannerPosition = AdPosition.Bottom, AdSize = BannerSizes.SmartBanner,
			AndroidBanner = "ca-app-pub-0000000000000000/1000000001", iOSBanner = "ca-app-pub-0000000000000000/1000000002"}};
		// Going by AdMobTests, Repeat 3 shows the interstitial on calls 1, 4, 7 and so on: the
		// first call, then every third call after it.
		AdMob.Interstitials = new [] {new CachedInterstitial {Repeat = 3,
			AndroidInterstitial = "ca-app-pub-0000000000000000/2000000001", iOSInterstitial = "ca-app-pub-0000000000000000/2000000002"}};
		// The ad scripts get SETUP through a field instead of looking it up by name.
		Obj("AdMobCache").AddComponent<AdMobCacheHere>().SETUP = SETUP;
		Obj("AdMobBanner").AddComponent<AdMobShowBanner>().SETUP = SETUP;
		Obj("AdMobInterstitial").AddComponent<AdMobShowInterstitial>().SETUP = SETUP;

		GameObject CROSSPROMO = Obj("CROSSPROMO");
		// The loaders find this object with GameObject.Find("CROSSPROMO"), so the name and the
		// XMLDownloader on it must stay together.
		CROSSPROMO.AddComponent<CrosspromoSetup>().BundleId = "com.example.game";
		CROSSPROMO.AddComponent<CrossPromoInit>().Setup = CROSSPROMO;
		CROSSPROMO.AddComponent<XMLDownloader>();
		GameObject ReportMaker = Obj("ReportMaker");
		// Unity does not order Start calls; here the app-start report's script starts first.
		ReportMaker.AddComponent<CrosspromorReportAppStart>();
		ReportMaker.AddComponent<CrosspromoReports>();

		GameObject Canvas = Obj("Canvas");
		// The CanvasScaler is added and handed to the adapter in one statement, so both sit on the
		// same Canvas object.
		Canvas.AddComponent<CrosspromoResolutionAdapter>().canvasScaler = Canvas.AddComponent<CanvasScaler>();

		GameObject Campaigns = Obj("CrosspromoPushCmpaigns", Canvas);
		// PushPanel starts inactive, and GameObject.Find skips inactive objects, so Program's
		// "push" commands report no panel until a script shows it. (540, 960) is the centre of the
		// 1080 by 1920 screen that Program sets.
		GameObject PushPanel = Obj("PushPanel", Campaigns, false);
		PushPanel.transform.position = new Vector3(540, 960, 0);
		CrosspromoPushPanel Panel = PushPanel.AddComponent<CrosspromoPushPanel>();
		Panel.AppIcon = Ui<Image>("AppIcon", PushPanel);
		Panel.AppName = Ui<Text>("AppName", PushPanel);
		Panel.AppPromoText = Ui<Text>("AppPromoText", PushPanel);
		Panel.ButtonText = Ui<Text>("ButtonText", PushPanel);
		// RayBlocker is a sibling of PushPanel under Campaigns, not its child, and it also starts
		// inactive.
		Panel.RayBlocker = Obj("RayBlocker", Campaigns, false);
		Campaigns.AddComponent<CrosspromoPushCmpaigns>().PushPanel = PushPanel;

		GameObject Coin = Obj("SyladexCoin", Canvas);
		// In screen coordinates y grows upward, so (980, 1820) is near the top-right corner of a
		// 1080 by 1920 screen.
		Coin.transform.position = new Vector3(980, 1820, 0);
		Coin.AddComponent<Animator>();
		SyladexCoinController Controller = Coin.AddComponent<SyladexCoinController>();
		Controller.CrosspromoCanvas = Canvas;
		// The AppPanel is queued as active, but its Prefabs parent never is, so it never wakes and
		// FindObjectsOfType never returns it. Copies made by Instantiate keep the Active flag and
		// have no parent, so they wake at once.
		GameObject AppPanel = Obj("AppPanel", Obj("Prefabs", null, false));
		CrosspromoAppPanel AppPanelPrefab = AppPanel.AddComponent<CrosspromoAppPanel>();
		AppPanelPrefab.AppIcon = Ui<Image>("AppIcon", AppPanel);
		AppPanelPrefab.AppName = Ui<Text>("AppName", AppPanel);
		AppPanelPrefab.AppPromoText = Ui<Text>("AppPromoText", AppPanel);
		// Both panels share one prefab. CrossLinks makes each panel inactive, so neither loader
		// starts until the controller turns its panel on.
		Controller.VerticalCrosslinks = CrossLinks("VerticalCrosslinks", Canvas, AppPanelPrefab);
		Controller.HorizontalCrosslinks = CrossLinks("HorizontalCrosslinks", Canvas, AppPanelPrefab);
		// Only the horizontal panel gets the hack. The loader checks for it after filling its
		// table, so only this panel moves two apps to SideAppsTable.
		CrosspromoHorizontalHack Hack = Controller.HorizontalCrosslinks.AddComponent<CrosspromoHorizontalHack>();
		// CommonAppsTable is the loader's own AppsTable object, not a copy.
		Hack.CommonAppsTable = Controller.HorizontalCrosslinks.GetComponent<CrosspromoCrossLinksLoader>().AppsTable;
		Hack.SideAppsTable = Obj("SideAppsTable", Controller.HorizontalCrosslinks);

		// Ui returns the GameObject, not the Image. Program finds the banner by the name
		// "CrosspromoBanner".
		GameObject Banner = Ui<Image>("CrosspromoBanner", Canvas);
		Banner.AddComponent<CrosspromoBannerPanel>();
		Banner.AddComponent<CrosspromoBannerLoader>();

		GameObject ShowPush = Obj("CrossPromoShowPush");
		CrossPromoSetting Setting = ShowPush.AddComponent<CrossPromoSetting>();
		Setting.GameBundleID = "com.example.game";
		Setting.PushURL = ServerUrl + "PushMessages.php";
		Setting.ReportURL = ServerUrl + "ReportReceiver.php";
		CrossPromoShowPush Push = ShowPush.AddComponent<CrossPromoShowPush>();
		Push.Setup = ShowPush;
		// PushCanvas starts inactive. Program's "promo" command checks its activeSelf to tell
		// whether a message is showing.
		Push.Canvas = Obj("PushCanvas", ShowPush, false);
		Push.AppNameText = Ui<Text>("AppName", Push.Canvas);
		Push.PromoText = Ui<Text>("PromoText", Push.Canvas);
		Push.ButtonText = Ui<Text>("ButtonText", Push.Canvas);
		Push.Icon = Ui<Image>("Icon", Push.Canvas);

		GameObject Camera = Obj("Main Camera");
		Camera.AddComponent<Camera>();
		CrossPromo Promo = Camera.AddComponent<CrossPromo>();
		// With a 300-wide box at X 270 and at X 810, Wolf covers x 120 to 420 and Balda covers 660
		// to 960, both over y 450 to 750. For example, "tap 300 600" hits Wolf.
		Promo.Wolf = Box("Wolf", 270);
		Promo.Balda = Box("Balda", 810);

		// Activating a parent skips children whose own flag is still off. Each queued child is
		// therefore woken by its own SetActive(true) later in this loop, which keeps Awake in
		// creation order.
		foreach (GameObject Made in ToActivate) Made.SetActive(true);
		ToActivate.Clear();
	}

	static GameObject Obj (string Name, GameObject Parent = null, bool Active = true)
	{
		GameObject Made = new GameObject(Name);
		// The object is turned off before anything is added to it, because AddComponent on an
		// active object would send Awake and OnEnable at once.
		Made.SetActive(false);
		// A null Parent gives a root object.
		Made.transform.SetParent(Parent?.transform);
		if (Active) ToActivate.Add(Made);
		return Made;
	}

	/// <summary>
	/// T needs a parameterless constructor. The caller gets the GameObject and looks the component
	/// up later.
	/// </summary>
	static GameObject Ui<T> (string Name, GameObject Parent) where T : Component, new()
	{
		GameObject Made = Obj(Name, Parent);
		Made.AddComponent<T>();
		return Made;
	}

	/// <summary> An inactive cross-links panel: its apps table and its loading animation. </summary>
	static GameObject CrossLinks (string Name, GameObject Parent, CrosspromoAppPanel AppPanelPrefab)
	{
		// The panel is inactive, but its children are queued as active, so they wake as soon as
		// the panel is turned on.
		GameObject Panel = Obj(Name, Parent, false);
		CrosspromoCrossLinksLoader Loader = Panel.AddComponent<CrosspromoCrossLinksLoader>();
		Loader.AppPanelPrefab = AppPanelPrefab;
		Loader.AppsTable = Obj("AppsTable", Panel);
		Loader.LoadingAnimation = Obj("LoadingAnimation", Panel);
		CrosspromoLoadingAnimation Animation = Loader.LoadingAnimation.AddComponent<CrosspromoLoadingAnimation>();
		Animation.OuterCircle = Obj("OuterCircle", Loader.LoadingAnimation);
		Animation.InnerCircle = Obj("InnerCircle", Loader.LoadingAnimation);
		return Panel;
	}

	/// <summary> A promo object in the world, 300 by 300 around (X, 600) on the screen. </summary>
	static GameObject Box (string Name, float X)
	{
		GameObject Made = Obj(Name);
		Made.transform.position = new Vector3(X, 600, 10);
		// Raycast compares twice the distance with the size. A tap at (400, 700) gives 2 × 130 =
		// 260 ≤ 300 and 2 × 100 = 200 ≤ 300, so it hits Wolf.
		Made.AddComponent<BoxCollider>().size = new Vector3(300, 300, 1);
		return Made;
	}
}
