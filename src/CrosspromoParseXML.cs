/*
 * Turns downloaded cross-promo XML documents into campaign, cross-link and banner objects. Each
 * parser walks the child elements of the document's second top-level node, which is the root
 * element when an XML declaration comes first, and reads named child elements by their text. Only
 * XmlException is caught and logged, and whatever was parsed before it is returned. A missing
 * child element or a non-numeric ShowCount throws out to the caller instead.
 */
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

public static class CrosspromoParseXML{

	public static List<CrossPromoPushCampaign> ParsePushCampaignXML(XmlDocument PushCampaignXML){
		List<CrossPromoPushCampaign> ResultPushCampaigns = new List<CrossPromoPushCampaign>();
		try{
			foreach (XmlNode Push in PushCampaignXML.ChildNodes[1]){
				CrossPromoPushCampaign PushCampaign = new CrossPromoPushCampaign();
				PushCampaign.AppName = Push["AppName"].InnerText;
				PushCampaign.ButtonText = Push["ButtonText"].InnerText;
				PushCampaign.ButtonURL = Push["ButtonURL"].InnerText;
				PushCampaign.ImageURL = Push["ImageURL"].InnerText;
				PushCampaign.PromoText = Push["PromoText"].InnerText;
				PushCampaign.PushCampaignId = Push["Id"].InnerText;
				// ShowCount must be a plain integer such as "3". Otherwise int.Parse throws
				// FormatException, which the catch below does not handle.
				PushCampaign.ShowCount = int.Parse(Push["ShowCount"].InnerText);
				ResultPushCampaigns.Add(PushCampaign);
			}
		}
		catch (XmlException XE){
			Debug.Log(XE);
		}
		return ResultPushCampaigns;
	}

	public static List<CrosspromoCrossLink> ParseCrossLinksXML(XmlDocument CrossLinksXML){
		List<CrosspromoCrossLink> ResultCrossLinks = new List<CrosspromoCrossLink>();
		try{
			foreach (XmlNode CrossLink in CrossLinksXML.ChildNodes[1]){
				CrosspromoCrossLink NewCrossLink = new CrosspromoCrossLink();
				NewCrossLink.AppName = CrossLink["AppName"].InnerText;
				NewCrossLink.BundleName = CrossLink["BundleName"].InnerText;
				NewCrossLink.ButtonText = CrossLink["ButtonText"].InnerText;
				NewCrossLink.ButtonURL = CrossLink["ButtonURL"].InnerText;
				NewCrossLink.ImageURL = CrossLink["ImageURL"].InnerText;
				NewCrossLink.PromoText = CrossLink["PromoText"].InnerText;
				ResultCrossLinks.Add(NewCrossLink);
			}
		}
		catch (XmlException XE){
			Debug.Log(XE);
		}
		return ResultCrossLinks;
	}

	public static CrosspromoBanner ParseBannerXML(XmlDocument BannerXML){
		CrosspromoBanner Result = new CrosspromoBanner();
		try{
			// Each node replaces Result, so with several banner nodes the last one wins. With
			// none, the empty banner made above is returned.
			foreach (XmlNode Banner in BannerXML.ChildNodes[1]){
				Result = new CrosspromoBanner();
                Result.ImageURL = Banner["ImageURL"].InnerText;
				Result.ButtonURL = Banner["ButtonURL"].InnerText;
			}
		}
		catch (XmlException XE){
			Debug.Log(XE);
		}
		return Result;
	}
}
