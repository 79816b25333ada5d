/*
 * Fetches promotion messages as XML for this game, picks the first one still under its show limit
 * and not shown within the last 24 hours, fills a canvas with it, and sends launch, show and click
 * reports as GET requests. Start reads the settings, starts the download coroutine, then sends the
 * launch report; parsing, selection and the show report happen later, once the download finishes.
 * Per-message show counts and last-show times persist in PlayerPrefs keyed by message id, while
 * flags in CrosspromoStatic stop a second launch report or message once set.
 */
using System;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class CrossPromoShowPush : MonoBehaviour {
	
	[HideInInspector]
	public GameObject Setup;
	[HideInInspector]
	public GameObject Canvas;
	public GameObject AppNameText;
	public GameObject PromoText;
	public GameObject ButtonText;
	public GameObject Icon;
	List<PushMessage> PushMessages;
	PushMessage CurrentMessage;
	String XmlUrl;
	/// <summary>
	/// Default kept until DetectLanguage overwrites it with the system language name.
	/// </summary>
	String Localisation = "English";
	String Platform;
	String PushURL;
	String ReportURL;
	String CurrentBundleID;
	XmlDocument Xml;

	void Start ()
	{
		// Must run first, because the URL and the launch report below use the values it reads.
		InitialiseValues();
		TryShowingPushMessage ();
		ReportAppLaunch (ReportURL, CurrentBundleID, Localisation, Platform);
	}

	void InitialiseValues ()
	{
		CurrentBundleID = Setup.GetComponent<CrossPromoSetting>().GameBundleID;
		PushURL = Setup.GetComponent<CrossPromoSetting>().PushURL;
		ReportURL = Setup.GetComponent<CrossPromoSetting>().ReportURL;

		DetectLanguage();
		DetectPlatform();
	}

	void TryShowingPushMessage ()
	{
		// Once a message has been shown, later instances skip the download entirely.
		if (!CrosspromoStatic.PushMessageShowedInThisLaunch)
		{
			GenerateXmlUrl();
			PushMessages = new List<PushMessage>();
			CurrentMessage = new PushMessage();
			StartCoroutine(DownloadXML());
		}
	}

	/// <summary>
	/// Hides the canvas, reports the click with the id stored when the message was chosen, and
	/// opens the link held in the CurrentMessage field, so it only has a target after
	/// SelectMessageForShowing has filled that field.
	/// </summary>
	public void OpenPromoUrl ()
	{
		Canvas.SetActive(false);
		ReportClick (ReportURL, CurrentBundleID, CrosspromoStatic.CurrentPushMessageId, Localisation, Platform);
		Application.OpenURL(CurrentMessage.ButtonURL);
	}

	void DetectLanguage ()
	{
		// Uses the enum name, such as English, as the language parameter.
		Localisation = Application.systemLanguage.ToString();
	}

	void DetectPlatform() 
	{
		Platform = "Android";
	}

	void GenerateXmlUrl()
	{
		// Parts are joined as they are; with bundle com.a.b and English this ends in
		// ?bundleID=com.a.b&platform=Android&language=English.
		XmlUrl = PushURL + "?bundleID=" + CurrentBundleID + "&platform=" + Platform + "&language=" + Localisation;
	}

	IEnumerator DownloadXML()
	{
		WWW XmlFile = new WWW(XmlUrl);
		yield return XmlFile;
		Xml = new XmlDocument();

		// Only XmlException is caught here; the response text is printed so the server's reply can
		// be inspected.
		try{
			Xml.LoadXml(XmlFile.text);
			ParseXmlToObjects();
			SelectMessageForShowing();
		} catch (XmlException Exception) {
			print (XmlFile.text);
			Debug.Log (Exception.Message);
		}
	}

	IEnumerator DownloadIcon(string ImageURL)
	{
		WWW IconFile = new WWW(ImageURL);
		yield return IconFile;
		if(IconFile.error == null)
		{
			// The sprite covers the whole downloaded texture, with its pivot at the bottom-left
			// corner.
			Sprite sprite = Sprite.Create(IconFile.texture, new Rect(0, 0, IconFile.texture.width, IconFile.texture.height), Vector2.zero);
			Icon.GetComponent<Image>().sprite = sprite;
		}
		
	}

	void ParseXmlToObjects ()
	{
		// ChildNodes[1] is taken as the root element, which expects one node such as an XML
		// declaration before it; each child is read by position, so it needs at least seven child
		// nodes in the order below.
		foreach (XmlNode ChildNode in Xml.ChildNodes[1])
		{
			if (ChildNode.ChildNodes[4].InnerText != Setup.GetComponent<CrossPromoSetting>().GameBundleID)
			{
				// This local shadows the CurrentMessage field, which is left untouched here.
				PushMessage CurrentMessage = new PushMessage();

				CurrentMessage.AppName = ChildNode.ChildNodes[0].InnerText;
				CurrentMessage.PromoText = ChildNode.ChildNodes[1].InnerText;
				CurrentMessage.ButtonText = ChildNode.ChildNodes[2].InnerText;
				CurrentMessage.ButtonURL = ChildNode.ChildNodes[3].InnerText;
				CurrentMessage.ImageURL = ChildNode.ChildNodes[4].InnerText;
				// Lifetime limit, compared later against the stored _shows counter.
				CurrentMessage.ShowCount = int.Parse(ChildNode.ChildNodes[5].InnerText);
				CurrentMessage.Id = ChildNode.ChildNodes[6].InnerText;
				PushMessages.Add(CurrentMessage);
			}
		}
	}

	void SelectMessageForShowing ()
	{
		// Messages are tried in document order and the loop breaks at the first eligible one, so
		// at most one is shown per download.
		foreach (PushMessage CurrentMessage in PushMessages)
		{
			// Both checks create missing PlayerPrefs keys as a side effect, so a message that is
			// only examined still gets entries.
			if (IsMessageNeedShow(CurrentMessage.Id, CurrentMessage.ShowCount) && !IsMessageShowToday(CurrentMessage.Id))
			{
				ReportShow (ReportURL, CurrentBundleID, CurrentMessage.Id, Localisation, Platform);
				CrosspromoStatic.CurrentPushMessageId = CurrentMessage.Id;
				Debug.Log(CurrentMessage.PromoText);
				ParseObjectToMessage(CurrentMessage);
				StartCoroutine(DownloadIcon(CurrentMessage.ImageURL));
				Canvas.SetActive(true);
				// The time and count are saved when the message is displayed, not when it is
				// clicked.
				SetShowTime(CurrentMessage.Id);
				IncreaseShowCount(CurrentMessage.Id);
				CrosspromoStatic.PushMessageShowedInThisLaunch = true;
				break;
			}
		}
	}

	void ParseObjectToMessage (PushMessage CurrentPushMessage)
	{
		AppNameText.GetComponent<Text>().text = CurrentPushMessage.AppName;
		PromoText.GetComponent<Text>().text = CurrentPushMessage.PromoText;
		ButtonText.GetComponent<Text>().text = CurrentPushMessage.ButtonText;
		// Only the link, image and id go into the field that OpenPromoUrl reads; the texts go
		// straight to the UI.
		CurrentMessage.ButtonURL = CurrentPushMessage.ButtonURL;
		CurrentMessage.ImageURL = CurrentPushMessage.ImageURL;
		CurrentMessage.Id = CurrentPushMessage.Id;
	}

	bool IsMessageShowToday (string Id)
	{
		bool Result = true;
		if (!PlayerPrefs.HasKey(Id + "_time"))
		{
			// An unseen id is stored as DateTime's minimum value, so on the next check the gap is
			// huge and the 24-hour test passes.
			PlayerPrefs.SetString(Id + "_time", TimeToString(new System.DateTime (1, 1, 1, 0, 0, 0)));
			Result = false;
		}
		else
		{
			DateTime CurrentTime = DateTime.Now;
			DateTime LastShowTime = StringToTime(PlayerPrefs.GetString(Id + "_time"));
			// Hours are floored, so a full 24 hours is needed: a gap of 23h59m gives 23 and still
			// counts as shown today.
			int HoursBetweenShows = (int) Math.Floor(CurrentTime.Subtract(LastShowTime).TotalHours);

			if (HoursBetweenShows > 23){Result = false;}
		}
		Debug.Log("IsMessageShowToday: " + Result);
		return Result;
	}

	void SetShowTime (string Id)
	{
		PlayerPrefs.SetString(Id + "_time", TimeToString(DateTime.Now));
	}

	bool IsMessageNeedShow (string Id, int ShowCount)
	{
		bool Result = false; 
		if (!PlayerPrefs.HasKey(Id + "_shows"))
		{
			PlayerPrefs.SetInt(Id + "_shows", 0);
			if (PlayerPrefs.GetInt(Id + "_shows") < ShowCount){Result = true;}
		}
		else
		{
			if (PlayerPrefs.GetInt(Id + "_shows") < ShowCount){Result = true;}
		}
		return Result;
	}

	void IncreaseShowCount (string Id)
	{
		// GetInt returns 0 for a missing key, so the first increment stores 1.
		PlayerPrefs.SetInt(Id + "_shows", (PlayerPrefs.GetInt(Id + "_shows") + 1));
	}

	string TimeToString (DateTime Time)
	{
		// The round-trip O format keeps ticks and kind, so ParseExact with O below reads it back
		// exactly.
		return Time.ToString("O");
	}

	DateTime StringToTime (string Time)
	{
		return DateTime.ParseExact(Time, "O", CultureInfo.InvariantCulture);
	}

	void ReportAppLaunch (string ReportUrl, string AppBundle, string Language, string Platform)
	{
		// The static flag limits this report to the first Start that reaches it.
		if (!CrosspromoStatic.AppLaunchReportSent)
		{
			string ReportType = "AppLaunch";

			string MyRequest = ReportUrl + "?AppBundle=" + AppBundle + "&Language=" + Language + "&Platform=" + Platform + "&ReportType=" + ReportType;
			StartCoroutine(SendReport (MyRequest, ReportType));
			CrosspromoStatic.AppLaunchReportSent = true;
		}

	}

	void ReportShow (string ReportUrl, string AppBundle, string PushCompanyId, string Language, string Platform)
	{
		string ReportType = "Show";

		string MyRequest = ReportUrl + "?AppBundle=" + AppBundle + "&PushCompanyId=" + PushCompanyId + "&Language=" + Language + "&Platform=" + Platform + "&ReportType=" + ReportType;
		StartCoroutine(SendReport (MyRequest, ReportType));
	}
	
	void ReportClick (string ReportUrl, string AppBundle, string PushCompanyId, string Language, string Platform)
	{
		string ReportType = "Click";

		string MyRequest = ReportUrl + "?AppBundle=" + AppBundle + "&PushCompanyId=" + PushCompanyId + "&Language=" + Language + "&Platform=" + Platform + "&ReportType=" + ReportType;
		StartCoroutine(SendReport (MyRequest, ReportType));
	}

	IEnumerator SendReport (String RequestString, String ReportType)
	{
		Debug.Log ("Report: " + ReportType + " sending");
		Debug.Log ("RequestString: " + RequestString);
		WWW Response = new WWW (RequestString);
		yield return Response;
		// Success is judged only by the response body being exactly OK.
		if (Response.text == "OK") {Debug.Log ("Report: " + ReportType + " sent");} else{Debug.Log ("Report: " + ReportType + " send error");}
	}
}

/// <summary>
/// One parsed message; the field order mirrors child node indices 0 to 6.
/// </summary>
public class PushMessage
{
	public string AppName;
	public string PromoText;
	public string ButtonText;
	public string ButtonURL;
	public string ImageURL;
	public int ShowCount;
	public string Id;
}
