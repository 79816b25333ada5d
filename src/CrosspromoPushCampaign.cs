/*
 * Decides whether a push campaign may be shown, using a lifetime show counter and a last-show time
 * kept in PlayerPrefs under keys built from the campaign id. isPassibleToShow records a show
 * itself as soon as it returns true.
 */
using UnityEngine;
using System;

public class CrossPromoPushCampaign
{
	private const string ShowCountPrefix =  "Count";
	private const string ShowTimePrefix =   "ShowTime";
	public string PushCampaignId;
	public string AppName;
	public string PromoText;
	public string ButtonText;
	public string ButtonURL;
	public string ImageURL;
	public int ShowCount;

	private void markAsShowed() {
		int showCount = PlayerPrefs.GetInt(ShowCountPrefix + PushCampaignId);
		showCount +=1;
		PlayerPrefs.SetInt(ShowCountPrefix + PushCampaignId,showCount);
		PlayerPrefs.SetString(ShowTimePrefix + PushCampaignId,System.DateTime.Now.ToString()); 
		Debug.Log("Сохраняю что кампания " + AppName + " была показана " + showCount + " раз");
	} 

	public bool isPassibleToShow(){
		bool rezult = false;
		// The single & evaluates both sides, so IsTimeToShow runs, and may log, even when the
		// count limit is already reached.
		if (PlayerPrefs.GetInt(ShowCountPrefix + PushCampaignId,0)<ShowCount&IsTimeToShow()){
			rezult = true;
			markAsShowed();
		}
		return rezult;
	}

	private bool IsTimeToShow(){
		bool rezult = false;
		// GetString returns an empty string for a missing key, which marks a campaign never shown.
		if (PlayerPrefs.GetString(ShowTimePrefix + PushCampaignId) == String.Empty){
			rezult = true;
		}
		else {
			TimeSpan timeDiff = System.DateTime.Now - System.DateTime.Parse(PlayerPrefs.GetString(ShowTimePrefix + PushCampaignId));
			// Days are floored and must exceed 1, so two full days must pass: 1.9 days gives 1 and
			// blocks.
			int daysDiff = Mathf.FloorToInt((float)timeDiff.TotalDays);
			if (daysDiff>1){rezult = true;}else Debug.Log("Кампания " + AppName + " не будет показана в этот раз");
		} 
		return rezult;
	}
}
