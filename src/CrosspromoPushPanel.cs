/*
 * Displays one push campaign in a popup window. The setters fill the text fields, link and
 * campaign id, and SetAppIcon downloads the icon asynchronously; Start then reports the show to
 * the "ReportMaker" object. OpenLink opens the link, reports the transition and hides the window.
 * CloseWindow flies the window into the coin object, starting the coin's quick turn, and then
 * destroys the window. RayBlocker is shown while the panel is active and hidden again when it is
 * disabled or destroyed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CrosspromoPushPanel : MonoBehaviour {

	public GameObject AppIcon;
	public GameObject AppName;
	public GameObject AppPromoText;
	public GameObject ButtonText;
	public string PushCampaignId;
	public string ButtonURL;
    public GameObject RayBlocker;
	
	private void Awake(){
        if (RayBlocker != null)
        {
			RayBlocker.SetActive(true);
		}
	}
	
	private void OnDisable(){
        if (RayBlocker != null)
        {
			RayBlocker.SetActive(false);
		}
	}
	
	public void SetAppName (string AppNameText){
		AppName.GetComponent<Text>().text = AppNameText;
	}
	
	public void SetAppPromoText (string AppPromoString){
		AppPromoText.GetComponent<Text>().text = AppPromoString;
	}

	public void SetButtonText (string AppButtonString){
		ButtonText.GetComponent<Text>().text = AppButtonString;
	}
	
	public void SetAppIcon (string ImageURL) {
        StartCoroutine(DownloadIcon(ImageURL));
    }
	
	public void SetButtonURL(string Url){
		ButtonURL = Url;
	}
	
	public void SetPushCampaignId (string pushCampaignId) {
		PushCampaignId = pushCampaignId;
	}

	private IEnumerator DownloadIcon (string ImageURL){
        WWW IconFile = new WWW(ImageURL);
        yield return IconFile;
        // On a failed download the image keeps its previous sprite and colour. On success the
        // colour is set to opaque white so the sprite shows untinted.
        if (IconFile.error == null)
        {
            Sprite sprite = Sprite.Create(IconFile.texture, new Rect(0.0f, 0.0f, IconFile.texture.width, IconFile.texture.height), Vector2.zero);
            AppIcon.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
            AppIcon.GetComponent<Image>().sprite = sprite;
        }

    }
	
	private void Start(){
		GameObject.Find("ReportMaker").GetComponent<CrosspromoReports>().ReportPushMessageShowed(PushCampaignId);
	}
	
	public void OpenLink(){
		Application.OpenURL(ButtonURL);
		GameObject.Find("ReportMaker").GetComponent<CrosspromoReports>().ReportPushMessageTransition(PushCampaignId);
		gameObject.SetActive(false);
	}
	
	public void CloseWindow(){
		StartCoroutine(GoHomeAndDie());
	}
	
	private IEnumerator GoHomeAndDie(){
		GameObject SyladexCoin = GameObject.Find("SyladexCoin");
		SyladexCoinController CoinController = SyladexCoin.GetComponent<SyladexCoinController>();
		CoinController.CurrentState = SyladexCoinController.CoinState.QuickTurn;
			
		Vector2 CoinPosition = SyladexCoin.GetComponent<RectTransform>().position;
		Vector2 WindowPosition = gameObject.GetComponent<RectTransform>().position;
		Vector2 Diff = CoinPosition - WindowPosition;
		
		// Each frame moves the window 5% of the way from its start to the coin and shrinks its
		// scale by 0.05. A window at scale 1 therefore reaches the coin at about scale 0 after
		// roughly 20 frames.
		float ProgressStep = 0f;
		while (ProgressStep <= 1f){
			gameObject.GetComponent<RectTransform>().position = new Vector2(WindowPosition.x + (Diff.x * ProgressStep), WindowPosition.y + (Diff.y * ProgressStep));
			gameObject.GetComponent<RectTransform>().localScale = new Vector2(gameObject.GetComponent<RectTransform>().localScale.x - 0.05F, gameObject.GetComponent<RectTransform>().localScale.y - 0.05f);
			yield return null;
			ProgressStep += 0.05f;
		}
		
		Object.Destroy(gameObject);
	}
}
