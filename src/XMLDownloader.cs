/*
 * Downloads the cross-link, push campaign and banner XML and hands each parsed document to its
 * event. Each public method creates a fresh document, builds the URL from CrosspromoStatic and
 * starts a same-named coroutine overload. That coroutine waits for the request, loads the response
 * text and raises the event. Handlers must be attached before the download completes, since the
 * events are invoked directly.
 */
using System.Collections.Generic;
using System.Collections;
using System.Xml;
using UnityEngine;

public delegate void CrossLinksXmlLoaded (XmlDocument ResultXML);
public delegate void PushCampaignsXmlLoaded (XmlDocument ResultXML);
public delegate void BannerXmlLoaded (XmlDocument ResultXML);
public delegate void CrossLinksXmlDownloadFailed ();

public class XMLDownloader : MonoBehaviour {
	
	public event CrossLinksXmlLoaded OnCrossLinksXMLDownloaded;
	public event PushCampaignsXmlLoaded OnPushCampaignsXMLDownloaded;
	public event BannerXmlLoaded OnBannerXMLDownloaded;
	public event CrossLinksXmlDownloadFailed OnCrossLinksXmlDownloadFailed;
	public XmlDocument DownloadedCrossLinksXml;
	public XmlDocument DownloadedPushCampaignsXml;
	public XmlDocument DownloadedBannerXml;
	

	public void DownloadCrossLinksXml() {
		DownloadedCrossLinksXml = new XmlDocument();
		StartCoroutine(DownloadCrossLinksXml(CrosspromoStatic.GenerateCrossPromotionXMLDownloadURl()));
    }
	
	public void DownloadPushCampaignsXml() {
		DownloadedPushCampaignsXml = new XmlDocument();
		StartCoroutine(DownloadPushCampaignsXml(CrosspromoStatic.GeneratePushCampaignXMLDownloadURl()));
    }
	
	public void DownloadBannerXml() {
		DownloadedBannerXml = new XmlDocument();
		StartCoroutine(DownloadBannerXml(CrosspromoStatic.GenerateBannerXMLDownloadURl()));
    }
	
	private IEnumerator DownloadCrossLinksXml(string Url) {
		WWW XmlFile = new WWW(Url);
		yield return XmlFile;
		
		// Response text that is not well-formed XML, an empty body included, makes LoadXml throw
		// XmlException. Only this cross-link path then raises a failure event; the push and banner
		// paths only log.
		try{
			DownloadedCrossLinksXml.LoadXml(XmlFile.text);
			OnCrossLinksXMLDownloaded(DownloadedCrossLinksXml);
		}
		catch (XmlException Exception)
		{
			print(XmlFile.text);
			Debug.Log(Exception.Message);
			OnCrossLinksXmlDownloadFailed();
		}
	}
	
	private IEnumerator DownloadPushCampaignsXml(string Url) {
		WWW XmlFile = new WWW(Url);
		yield return XmlFile;
		
		try {
			DownloadedPushCampaignsXml.LoadXml(XmlFile.text);
			OnPushCampaignsXMLDownloaded(DownloadedPushCampaignsXml);
		}
		catch (XmlException Exception)
		{
			print(XmlFile.text);
			Debug.Log(Exception.Message);
		}
	}
	
	private IEnumerator DownloadBannerXml(string Url) {
		WWW XmlFile = new WWW(Url);
		yield return XmlFile;
		
		try {
			DownloadedBannerXml.LoadXml(XmlFile.text);
			OnBannerXMLDownloaded(DownloadedBannerXml);
		}
		catch (XmlException Exception)
		{
			print(XmlFile.text);
			Debug.Log(Exception.Message);
		}
	}
}
