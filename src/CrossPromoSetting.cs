/*
 * Inspector fields for the bundle id and the push and report endpoints.
 */
using UnityEngine;

public class CrossPromoSetting : MonoBehaviour {

	public string GameBundleID;
	public string PushURL;
	public string ReportURL;
}
