/*
 * Runs the cross-promotion example scene end to end on top of Harness. Each test writes XML entry
 * documents into the data folder and calls Launch to rebuild the scene. It then drives presses,
 * frames and component methods, and checks the URLs opened, the report lines printed, the panel
 * texts and the show rules. PlayerPrefs survive between Launch calls, so several launches in one
 * test act as app restarts that keep saved counts and times.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CrosspromoTests : Harness {

	/// <summary>
	/// Builds one push-message entry from single-letter elements. Element f carries ShowCount and g
	/// the id, and the test below expects a, b and c as the app name, promo text and button text.
	/// </summary>
	static string Message (string Id, int ShowCount)
	{
		return "<a>App " + Id + "</a><b>Text " + Id + "</b><c>Get " + Id + "</c><d>market://" + Id + "</d><e>{server}/icon.png</e><f>" + ShowCount + "</f><g>" + Id + "</g>";
	}

	/// <summary>
	/// Builds one push-campaign entry whose Id and ShowCount decide which campaign is shown and how
	/// often.
	/// </summary>
	static string Campaign (string Id, int ShowCount)
	{
		return "<AppName>App " + Id + "</AppName><ButtonText>Open " + Id + "</ButtonText><ButtonURL>market://" + Id + "</ButtonURL>"
			+ "<ImageURL>{server}/icon.png</ImageURL><PromoText>Text " + Id + "</PromoText><Id>" + Id + "</Id><ShowCount>" + ShowCount + "</ShowCount>";
	}

	/// <summary>
	/// Builds one cross-link entry; BundleName becomes "com." plus Id, for example com.p3 for "p3".
	/// </summary>
	static string Link (string Id)
	{
		return "<AppName>App " + Id + "</AppName><BundleName>com." + Id + "</BundleName><ButtonText>Play</ButtonText>"
			+ "<ButtonURL>market://" + Id + "</ButtonURL><ImageURL>{server}/icon.png</ImageURL><PromoText>Text " + Id + "</PromoText>";
	}

	/// <summary>
	/// Reads the UI Text on a holder object, so panel fields can be compared as plain strings.
	/// </summary>
	static string Text (GameObject Holder) { return Holder.GetComponent<Text>().text; }

	[Fact]
	public void PressOverAPromoObjectOpensItsStorePage ()
	{
		// No entry documents are written here, so the promo objects hit by the presses come from
		// the scene as built.
		Launch();
		foreach (Vector3 Point in new [] {new Vector3(300, 650, 0), new Vector3(700, 560, 0), new Vector3(540, 1500, 0)})
		{
			Input.Press(Point);
			// A frame after each press lets it be handled before the next point is pressed; the
			// third point is expected to open nothing.
			Engine.Frame();
		}
		Assert.Equal(new [] {"market://details?id=com.example.promoapp1", "market://details?id=com.example.promoapp2"}, Application.OpenedURLs);
	}

	[Fact]
	public void PushMessageIsShownReportedAndOpened ()
	{
		// m0 has a count of 0, and m1 is the entry expected to be shown, with m2 left out.
		Write("PushMessages.xml", "Messages", Message("m0", 0), Message("m1", 1), Message("m2", 1));
		Launch();
		CrossPromoShowPush Push = GameObject.Find("CrossPromoShowPush").GetComponent<CrossPromoShowPush>();

		Assert.True(Push.Canvas.activeSelf);
		Assert.Equal(new [] {"App m1", "Text m1", "Get m1"}, new [] {Text(Push.AppNameText), Text(Push.PromoText), Text(Push.ButtonText)});
		Assert.Equal(64, Push.Icon.GetComponent<Image>().sprite.texture.width);
		// The AppLaunch report must be printed exactly once per launch.
		Assert.Single(Said("[server] report AppBundle=com.example.game&Language=English&Platform=Android&ReportType=AppLaunch"));
		Assert.Single(Said("[server] report AppBundle=com.example.game&PushCompanyId=m1&Language=English&Platform=Android&ReportType=Show"));

		Push.OpenPromoUrl();
		Assert.False(Push.Canvas.activeSelf);
		Assert.Equal("market://m1", Application.OpenedURLs.Single());
		// The URL opens at once, but the Click report is checked only after a frame has run.
		Engine.Frame();
		Assert.Single(Said("[server] report AppBundle=com.example.game&PushCompanyId=m1&Language=English&Platform=Android&ReportType=Click"));
	}

	[Fact]
	public void AppStartIsReportedWithThePlatformLanguageAndBundle ()
	{
		Application.platform = RuntimePlatform.IPhonePlayer;
		Application.systemLanguage = SystemLanguage.Russian;
		Launch();

		Assert.Equal("com.example.game", CrosspromoStatic.CurrentBundle);
		Assert.True(CrosspromoStatic.DebugOn);
		Assert.Single(Said("[server] report platform=iOS&language=Russian&BundleName=com.example.game&ReportType=AppStart"));
	}

	[Fact]
	public void PushCampaignFillsThePanelOpensAndFliesToTheCoin ()
	{
		// c1 has a count of 0, so c2 is the campaign expected in the panel.
		Write("PushCampaignXMLOut.xml", "PushCampaigns", Campaign("c1", 0), Campaign("c2", 2));
		Launch();
		CrosspromoPushPanel Panel = GameObject.Find("PushPanel").GetComponent<CrosspromoPushPanel>();

		Assert.Equal(new [] {"App c2", "Text c2", "Open c2"}, new [] {Text(Panel.AppName), Text(Panel.AppPromoText), Text(Panel.ButtonText)});
		Assert.Equal(64, Panel.AppIcon.GetComponent<Image>().sprite.texture.width);
		Assert.Single(Said("ReportType=PushShow&PushCampaignId=c2"));
		Panel.OpenLink();
		Engine.Frame();
		Assert.Equal("market://c2", Application.OpenedURLs.Single());
		Assert.Single(Said("ReportType=PushTransition&PushCampaignId=c2"));
		// Opening the link removes the panel from the scene.
		Assert.Null(GameObject.Find("PushPanel"));

		// The second show, past the two-day pause, is closed instead.
		PlayerPrefs.SetString("ShowTimec2", DateTime.Now.AddDays(-3).ToString());
		// Setting the stored show time three days back lets c2 be shown again.
		Launch();
		Panel = GameObject.Find("PushPanel").GetComponent<CrosspromoPushPanel>();
		SyladexCoinController Coin = GameObject.Find("SyladexCoin").GetComponent<SyladexCoinController>();
		// Closing sets the coin to QuickTurn; after playing on, the panel must lie inside the
		// asserted box, be inactive, and the coin be Idle again.
		Panel.CloseWindow();
		Assert.Equal(SyladexCoinController.CoinState.QuickTurn, Coin.CurrentState);
		Engine.Play(2);
		Assert.InRange(Panel.transform.position.x, 940, 980);
		Assert.InRange(Panel.transform.position.y, 1750, 1820);
		Assert.False(Panel.gameObject.activeInHierarchy);
		Assert.Equal(SyladexCoinController.CoinState.Idle, Coin.CurrentState);
	}

	[Fact]
	public void PushMessageKeepsItsCountAndDailyRuleAcrossLaunches ()
	{
		Write("PushMessages.xml", "Messages", Message("A", 1), Message("B", 3));
		Launch();
		// Message times are stored in round-trip format here, unlike the default format used for
		// campaign keys below.
		PlayerPrefs.SetString("A_time", DateTime.Now.AddDays(-2).ToString("O"));
		Launch();
		Launch();

		Assert.Equal(new [] {"PushCompanyId=A", "PushCompanyId=B"},
			Said("[server] report").Where(L => L.EndsWith("ReportType=Show")).Select(L => L.Split('&')[1]));
	}

	[Fact]
	public void PushCampaignKeepsItsCountAndTwoDayPauseAcrossLaunches ()
	{
		Write("PushCampaignXMLOut.xml", "PushCampaigns", Campaign("c1", 1), Campaign("c2", 3));
		Launch();
		PlayerPrefs.SetString("ShowTimec1", DateTime.Now.AddDays(-3).ToString());
		Launch();
		// 36 hours is inside the two-day pause, so the third launch must add no PushShow for c2.
		PlayerPrefs.SetString("ShowTimec2", DateTime.Now.AddHours(-36).ToString());
		Launch();

		Assert.Equal(new [] {"PushCampaignId=c1", "PushCampaignId=c2"},
			Said("ReportType=PushShow").Select(L => L.Split('&').Last()));
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void CoinOpensTheCrossLinksPanelWithOneAppPerLink (bool Landscape)
	{
		// Screen orientation picks which panel loads: HorizontalCrosslinks for 1920x1080,
		// VerticalCrosslinks for 1080x1920.
		Screen.width = Landscape ? 1920 : 1080;
		Screen.height = Landscape ? 1080 : 1920;
		Write("CrossPromotionXMLOut.xml", "CrossLinks", Link("p1"), Link("p2"), Link("p3"));
		Launch();
		GameObject.Find("SyladexCoin").GetComponent<SyladexCoinController>().OpenCrosslinksPanel();
		Engine.Frame();
		CrosspromoCrossLinksLoader Loader = GameObject.Find(Landscape ? "HorizontalCrosslinks" : "VerticalCrosslinks").GetComponent<CrosspromoCrossLinksLoader>();
		// After a single frame, the loading animation's outer circle must already have turned.
		Assert.True(Loader.LoadingAnimation.GetComponent<CrosspromoLoadingAnimation>().OuterCircle.transform.eulerAngles.z < 0);

		Engine.Play(1);
		CrosspromoAppPanel[] Apps = UnityEngine.Object.FindObjectsOfType<CrosspromoAppPanel>();
		Assert.Equal(new [] {"App p1", "App p2", "App p3"}, Apps.Select(A => Text(A.AppName)));
		Assert.Equal(new [] {"Text p1", "Text p2", "Text p3"}, Apps.Select(A => Text(A.AppPromoText)));
		Assert.Equal(new [] {"com.p1", "com.p2", "com.p3"}, Apps.Select(A => A.BundleName));
		Assert.All(Apps, A => Assert.Equal(64, A.AppIcon.GetComponent<Image>().sprite.texture.width));
		Assert.False(Loader.LoadingAnimation.activeSelf);
		// In landscape, the main table keeps one app and the side table holds the others; the
		// second app sits at index 1 there.
		Assert.Equal(Landscape ? 1 : 3, Loader.AppsTable.transform.childCount);
		if (Landscape)
			Assert.Equal(Apps[1].transform, Loader.GetComponent<CrosspromoHorizontalHack>().SideAppsTable.transform.GetChild(1));

		// Apps[2] is p3, as the ordered name checks above require.
		Apps[2].OpenLink();
		Engine.Frame();
		Assert.Equal("market://p3", Application.OpenedURLs.Single());
		Assert.Single(Said("ReportType=CrosspromoTransition&TargetBundleName=com.p3"));
	}

	[Fact]
	public void BannerShowsTheDownloadedImageAndOpensItsLink ()
	{
		Write("BannerXMLOut.xml", "Banners", "<ImageURL>{server}/icon.png</ImageURL><ButtonURL>market://banner</ButtonURL>");
		Launch();
		CrosspromoBannerPanel Banner = GameObject.Find("CrosspromoBanner").GetComponent<CrosspromoBannerPanel>();

		Assert.Equal(64, Banner.GetComponent<Image>().sprite.texture.height);
		Banner.OpenLink();
		Assert.Equal("market://banner", Application.OpenedURLs.Single());
	}

	[Fact]
	public void DocumentsThatDoNotParseShowNothingAndCloseTheCrossLinksPanel ()
	{
		// Three unparseable documents; the test expects no push, no push panel, no cross-links
		// panel and no app panels after opening from the coin.
		Write("PushMessages.xml", "Messages", "<broken");
		Write("PushCampaignXMLOut.xml", "PushCampaigns", "<broken");
		Write("CrossPromotionXMLOut.xml", "CrossLinks", "<broken");
		Launch();
		GameObject.Find("SyladexCoin").GetComponent<SyladexCoinController>().OpenCrosslinksPanel();
		Engine.Play(1);

		Assert.False(GameObject.Find("CrossPromoShowPush").GetComponent<CrossPromoShowPush>().Canvas.activeSelf);
		Assert.Null(GameObject.Find("PushPanel"));
		Assert.Null(GameObject.Find("VerticalCrosslinks"));
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<CrosspromoAppPanel>());
	}
}
