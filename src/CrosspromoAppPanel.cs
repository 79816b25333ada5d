/*
 * Fills one app entry in a cross-promotion list: texts are set at once, the icon downloads
 * asynchronously, and OpenLink reports the transition before opening the stored URL.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CrosspromoAppPanel : MonoBehaviour {
	public GameObject AppIcon;
	public GameObject AppName;
	public GameObject AppPromoText;
	public string ButtonURL;
	public string BundleName;
	
	public void SetAppName (string AppNameText){
		AppName.GetComponent<Text>().text = AppNameText;
	}

	public void SetAppPromoText (string AppPromoString) {
		AppPromoText.GetComponent<Text>().text = AppPromoString;
	}

	public void SetAppIcon (string ImageURL){
		StartCoroutine(DownloadIcon(ImageURL));
	}

	public void SetButtonURL (string Url){
		ButtonURL = Url;
	}

	public void SetBundleName (string bundleName){
		BundleName = bundleName;
	}

	IEnumerator DownloadIcon(string ImageURL)
	{
		WWW IconFile = new WWW(ImageURL);
		yield return IconFile;
		if(IconFile.error == null)
		{
			Sprite sprite = Sprite.Create(IconFile.texture, new Rect(0, 0, IconFile.texture.width, IconFile.texture.height), Vector2.zero);
			// The image turns opaque white only once a sprite arrives, so a failed download leaves
			// its previous look.
			AppIcon.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
			AppIcon.GetComponent<Image>().sprite = sprite;
		}
	}

	public void OpenLink ()
	{
		// The reporter is looked up by object name on every click; without a ReportMaker object
		// carrying CrosspromoReports this line throws and the URL never opens.
		GameObject.Find("ReportMaker").GetComponent<CrosspromoReports>().ReportCrossPromoTransition(BundleName);
		Application.OpenURL(ButtonURL);
	}
}
