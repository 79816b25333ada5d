/*
 * Shows a downloaded image on this object's own Image, and OpenLink opens the stored URL.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CrosspromoBannerPanel : MonoBehaviour {

	public string ButtonURL;

	public void SetBannerImage (string ImageURL){
		StartCoroutine(DownloadBannerImage(ImageURL));
	}

	public void SetButtonURL (string Url){
		ButtonURL = Url;
	}
	
	IEnumerator DownloadBannerImage(string ImageURL)
	{
		WWW IconFile = new WWW(ImageURL);
		yield return IconFile;
		if(IconFile.error == null)
		{
			Sprite sprite = Sprite.Create(IconFile.texture, new Rect(0, 0, IconFile.texture.width, IconFile.texture.height), Vector2.zero);
			// Color is reset to opaque white only after a successful download.
			GetComponent<Image>().color = new Color32(255, 255, 255, 255);
			GetComponent<Image>().sprite = sprite;
		}
	}

	public void OpenLink ()
	{
		Application.OpenURL(ButtonURL);
	}
}
