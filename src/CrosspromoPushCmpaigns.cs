/*
 * Shows at most one push campaign per app launch. Start subscribes to the downloader found on the
 * "CROSSPROMO" object before asking it to download, so the handler is attached when the event
 * fires. The handler parses the XML, fills the panel from the first campaign whose
 * isPassibleToShow() is true, sets the shared ShowedInThisLaunch flag and then detaches itself.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class CrosspromoPushCmpaigns : MonoBehaviour {

	private GameObject XMLDownloader;
	public List<CrossPromoPushCampaign> CurrentPushCampaigns;
    public GameObject PushPanel;
	
	private void Start () {
		if (!CrosspromoStatic.ShowedInThisLaunch){
			XMLDownloader = GameObject.Find("CROSSPROMO");
            XMLDownloader.GetComponent<XMLDownloader>().OnPushCampaignsXMLDownloaded += OnPushCampaignsXMLLoaded;
			XMLDownloader.GetComponent<XMLDownloader>().DownloadPushCampaignsXml();
		}
	}

	private void OnPushCampaignsXMLLoaded(XmlDocument ResultXML){
		if (CrosspromoStatic.DebugOn){
			Debug.Log("Загружен PushCampaigns XML:" + ResultXML.InnerXml);
		}
		CurrentPushCampaigns = CrosspromoParseXML.ParsePushCampaignXML(ResultXML);
		foreach (CrossPromoPushCampaign Campaign in CurrentPushCampaigns){
			if (Campaign.isPassibleToShow()){
				// Activating the panel here runs its Awake at once but its Start later, after the
				// setters below. Start therefore reports the show with the campaign id already
				// set.
				PushPanel.SetActive(true);
				CrosspromoStatic.ShowedInThisLaunch = true;
                PushPanel.GetComponent<CrosspromoPushPanel>().SetAppName(Campaign.AppName);
                PushPanel.GetComponent<CrosspromoPushPanel>().SetButtonText(Campaign.ButtonText);
                PushPanel.GetComponent<CrosspromoPushPanel>().SetButtonURL(Campaign.ButtonURL);
                PushPanel.GetComponent<CrosspromoPushPanel>().SetPushCampaignId(Campaign.PushCampaignId);
                PushPanel.GetComponent<CrosspromoPushPanel>().SetAppPromoText(Campaign.PromoText);
                PushPanel.GetComponent<CrosspromoPushPanel>().SetAppIcon(Campaign.ImageURL);
				break;
			}
		}
		XMLDownloader.GetComponent<XMLDownloader>().OnPushCampaignsXMLDownloaded -= OnPushCampaignsXMLLoaded;
	}
}
