/*
 * Start finds the object named CROSSPROMO, subscribes handlers for both success and failure to its
 * XMLDownloader, and asks it for the cross-links XML. Whichever handler runs first removes both
 * subscriptions, so a later download does not refill this panel.
 */
using System.Xml;
using UnityEngine;

/// <summary>
/// Fills its cross-links panel: on Start it downloads the cross links and puts one app panel per
/// link into AppsTable; a failed download closes the panel.
/// </summary>
public class CrosspromoCrossLinksLoader : MonoBehaviour {

	private GameObject XMLDownloader;
	public GameObject AppsTable;
	public GameObject LoadingAnimation;
	public CrosspromoAppPanel AppPanelPrefab;

	private void Start () {
		// GameObject.Find only sees active objects, so CROSSPROMO must be active when this panel
		// first starts.
		XMLDownloader = GameObject.Find("CROSSPROMO");
		XMLDownloader.GetComponent<XMLDownloader>().OnCrossLinksXMLDownloaded += OnCrossLinksXMLLoaded;
		XMLDownloader.GetComponent<XMLDownloader>().OnCrossLinksXmlDownloadFailed += OnCrossLinksXMLFailed;
		XMLDownloader.GetComponent<XMLDownloader>().DownloadCrossLinksXml();
	}

	private void OnCrossLinksXMLLoaded(XmlDocument ResultXML){
		foreach (CrosspromoCrossLink CrossLink in CrosspromoParseXML.ParseCrossLinksXML(ResultXML)){
			// Each copy is parented to AppsTable only after it is made. The setters then fill the
			// copy, not the shared prefab.
			CrosspromoAppPanel AppPanel = Instantiate(AppPanelPrefab);
			AppPanel.transform.SetParent(AppsTable.transform);
			AppPanel.SetAppName(CrossLink.AppName);
			AppPanel.SetAppPromoText(CrossLink.PromoText);
			AppPanel.SetAppIcon(CrossLink.ImageURL);
			AppPanel.SetButtonURL(CrossLink.ButtonURL);
			AppPanel.SetBundleName(CrossLink.BundleName);
		}
		LoadingAnimation.SetActive(false);
		// This runs only after every panel has been added, so the hack sees the full table.
		if (GetComponent<CrosspromoHorizontalHack>() != null){
			GetComponent<CrosspromoHorizontalHack>().MoveTwoAppsToSideTable();
		}
		Unsubscribe();
	}

	private void OnCrossLinksXMLFailed(){
		LoadingAnimation.SetActive(false);
		// A failed download hides the whole panel, not just the animation.
		gameObject.SetActive(false);
		Unsubscribe();
	}

	private void Unsubscribe(){
		XMLDownloader.GetComponent<XMLDownloader>().OnCrossLinksXMLDownloaded -= OnCrossLinksXMLLoaded;
		XMLDownloader.GetComponent<XMLDownloader>().OnCrossLinksXmlDownloadFailed -= OnCrossLinksXMLFailed;
	}
}
