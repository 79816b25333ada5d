/*
 * Data holder for one promoted app's texts, bundle name and links.
 */
using UnityEngine;

public class CrosspromoCrossLink {

	public string AppName;
	public string BundleName;
	public string PromoText;
	public string ButtonText;
	public string ButtonURL;
	public string ImageURL;
}
