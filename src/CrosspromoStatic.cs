/*
 * Holds the process-wide cross-promo settings and flags and builds the download URLs from them.
 * Each generator joins the base URL, a path that already ends in "?", and language, platform and
 * bundle query parameters. When DebugOn is set, every step is logged.
 */
using UnityEngine;

/// <summary> Класс, хранящий основные параметры работы с кросспромо - урлы и т.д. </summary>

public static class CrosspromoStatic {
	
	/// <summary>
	/// Static fields live for the whole process, so these launch flags stay set across scene loads
	/// until the app restarts.
	/// </summary>
	public static bool ShowedInThisLaunch = false;
	public static bool PushMessageShowedInThisLaunch = false;
	public static bool AppLaunchReportSent = false;
	public static string CurrentPushMessageId;
	public static bool DebugOn = false;
	public static string CurrentBundle;
	public static string BaseUrl = "http://crosspromo2.example/";
	public static string CrossPromotionUrlPath = "CrossPromotionXMLOut.php?";
	public static string PushCampaignUrlPath = "PushCampaignXMLOut.php?";
	public static string BannerUrlPath = "BannerXMLOut.php?";
	
	public static string GenerateCrossPromotionXMLDownloadURl(){
		// For example, with system language English on Android and bundle "com.x", the part after
		// the base URL reads
		// "CrossPromotionXMLOut.php?language=English&platform=Android&bundlename=com.x".
		string ResultUrl = BaseUrl + CrossPromotionUrlPath + "language=" + DetectLanguage() + "&platform=" + DetectPlatform() + "&bundlename=" + CurrentBundle;
		if (DebugOn){
			Debug.Log("Создан URL для загрузки XML данных \"Кросс-промо\": " + ResultUrl);
		}
		return ResultUrl;
	}
	
	public static string GeneratePushCampaignXMLDownloadURl(){
		string ResultUrl = BaseUrl + PushCampaignUrlPath + "language=" + DetectLanguage() + "&platform=" + DetectPlatform() + "&bundlename=" + CurrentBundle;
		if (DebugOn){
			Debug.Log("Создан URL для загрузки XML данных \"Пуш кампаний\": " + ResultUrl);
		}
		return ResultUrl;
	}
	
	public static string GenerateBannerXMLDownloadURl(){
		string ResultUrl = BaseUrl + BannerUrlPath + "language=" + DetectLanguage() + "&platform=" + DetectPlatform() + "&bundlename=" + CurrentBundle;
		if (DebugOn){
			Debug.Log("Создан URL для загрузки XML данных \"Банера\": " + ResultUrl);
		}
		return ResultUrl;
	}
	
	public static string DetectLanguage(){
		string CurrentLanguage = Application.systemLanguage.ToString();
		if (DebugOn){
			Debug.Log("Язык определен как: " + CurrentLanguage);
		}
		return CurrentLanguage;
	}
	
	public static string DetectPlatform(){
		// Platforms other than iOS, Android and the Windows editor return an empty string, and the
		// editor is reported as Android.
		string CurrentPlatform = string.Empty;
		if (Application.platform == RuntimePlatform.IPhonePlayer){
			CurrentPlatform = "iOS";
		}
		if (Application.platform == RuntimePlatform.Android){
			CurrentPlatform = "Android";
		}
		if (Application.platform == RuntimePlatform.WindowsEditor){
			CurrentPlatform = "Android";
		}
		if (DebugOn){
			Debug.Log("Платформа определена как: " + CurrentPlatform);
		}
		return CurrentPlatform;
	}
}
