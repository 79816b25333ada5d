/*
 * Sends usage reports as fire-and-forget GET requests to ReportReceiver.php under the shared base
 * URL. Every request carries the platform, language and bundle name read in Start, plus a
 * ReportType taken from the enum name, such as "PushShow". Depending on the report, it also
 * carries a campaign id or a target bundle name. The responses are awaited but never inspected, so
 * failures pass silently.
 */
using UnityEngine;
using System.Collections;

public class CrosspromoReports : MonoBehaviour {

	private enum ReportTypes {
		PushShow,
		PushTransition,
		AppStart,
		CrosspromoTransition
	}
	private string CurrentLanguage;
	private string CurrentPlatform;
	private string CurrentBundle;

	/// <summary>
	/// A call made before Start has run sends empty platform, language and bundle values, because
	/// those fields are still null and concatenate as empty text.
	/// </summary>
	public void ReportPushMessageShowed(string PushCampaignId){
		string RequestString = CrosspromoStatic.BaseUrl 
			+ "ReportReceiver.php?platform=" + CurrentPlatform 
			+ "&language=" + CurrentLanguage 
			+ "&BundleName=" + CurrentBundle 
			+ "&ReportType=" + ReportTypes.PushShow.ToString() 
			+ "&PushCampaignId=" + PushCampaignId;
			
		StartCoroutine(SendReportPushMessageShowed(RequestString));
	}
	
	public void ReportPushMessageTransition(string PushCampaignId){
		string RequestString = CrosspromoStatic.BaseUrl 
			+ "ReportReceiver.php?platform=" + CurrentPlatform 
			+ "&language=" + CurrentLanguage 
			+ "&BundleName=" + CurrentBundle 
			+ "&ReportType=" + ReportTypes.PushTransition.ToString()
			+ "&PushCampaignId=" + PushCampaignId;
			
		StartCoroutine(SendReportPushMessageTransition(RequestString));
	}

	public void ReportCrossPromoTransition(string TargetBundleName){
		string RequestString = CrosspromoStatic.BaseUrl 
			+ "ReportReceiver.php?platform=" + CurrentPlatform 
			+ "&language=" + CurrentLanguage 
			+ "&BundleName=" + CurrentBundle 
			+ "&ReportType=" + ReportTypes.CrosspromoTransition.ToString()
			+ "&TargetBundleName=" + TargetBundleName;
			
		StartCoroutine(SendReportCrossPromoTransition(RequestString));
	}
	
	public void ReportApplicationStarted(){
		string RequestString = CrosspromoStatic.BaseUrl 
			+ "ReportReceiver.php?platform=" + CurrentPlatform 
			+ "&language=" + CurrentLanguage 
			+ "&BundleName=" + CurrentBundle
			+ "&ReportType=" + ReportTypes.AppStart.ToString();
			
		StartCoroutine(SendReportApplicationStarted(RequestString));
	}
	
	/// <summary>
	/// The Unity editor on Windows reports as Android. Any platform other than these three leaves
	/// CurrentPlatform null, which appears as an empty platform value in the request.
	/// </summary>
	private void Start () {
		CurrentLanguage = Application.systemLanguage.ToString();
		if (Application.platform == RuntimePlatform.WindowsEditor){
			CurrentPlatform = "Android";
		}
		if (Application.platform == RuntimePlatform.Android){
			CurrentPlatform = "Android";
		}
		if (Application.platform == RuntimePlatform.IPhonePlayer){
			CurrentPlatform = "iOS";
		}
		// This relies on CrosspromoSetup having stored the bundle id in its Awake, which runs
		// before Start for objects present at load.
		CurrentBundle = CrosspromoStatic.CurrentBundle;
		if (CrosspromoStatic.DebugOn){
			Debug.Log("Параметры для отчетов: платформа: " +  CurrentPlatform + " язык: " + CurrentLanguage + " BundleId: " + CurrentBundle);
		}
	}
	
	private IEnumerator SendReportPushMessageShowed(string RequestString){
		WWW Response = new WWW(RequestString);
		yield return Response;
	}
	
	private IEnumerator SendReportPushMessageTransition(string RequestString){
		WWW Response = new WWW(RequestString);
		yield return Response;
	}
	
	private IEnumerator SendReportCrossPromoTransition(string RequestString){
		WWW Response = new WWW(RequestString);
		yield return Response;
	}
	
	private IEnumerator SendReportApplicationStarted(string RequestString){
		WWW Response = new WWW(RequestString);
		yield return Response;
	}
}
