using System.Xml;
using UnityEngine;

/// <summary>
/// On Start it downloads the banner XML and hands its image and link to the CrosspromoBannerPanel
/// on the same object.
/// </summary>
public class CrosspromoBannerLoader : MonoBehaviour {

	private GameObject XMLDownloader;

	private void Start () {
		XMLDownloader = GameObject.Find("CROSSPROMO");
		XMLDownloader.GetComponent<XMLDownloader>().OnBannerXMLDownloaded += OnBannerXMLLoaded;
		XMLDownloader.GetComponent<XMLDownloader>().DownloadBannerXml();
	}

	private void OnBannerXMLLoaded(XmlDocument ResultXML){
		CrosspromoBanner Banner = CrosspromoParseXML.ParseBannerXML(ResultXML);
		GetComponent<CrosspromoBannerPanel>().SetBannerImage(Banner.ImageURL);
		GetComponent<CrosspromoBannerPanel>().SetButtonURL(Banner.ButtonURL);
		XMLDownloader.GetComponent<XMLDownloader>().OnBannerXMLDownloaded -= OnBannerXMLLoaded;
	}
}
