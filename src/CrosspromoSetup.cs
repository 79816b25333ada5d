/*
 * Copies the inspector's bundle id and debug flag into the shared static settings in Awake, before
 * other components' Start methods read them.
 */
using UnityEngine;

public class CrosspromoSetup : MonoBehaviour {

	public string BundleId;
	private string CurrentPlatform;
	private string CurrentLanguage;
	public bool Enabled = true;
	public bool DebugOn = true;
	
	private void Awake(){
		CrosspromoStatic.CurrentBundle = BundleId;
		CrosspromoStatic.DebugOn = DebugOn;
	}
}
