/*
 * Copies the bundle id and debug flag from the Setup object into CrosspromoStatic on Awake,
 * logging once when debug is on.
 */
using UnityEngine;

public class CrossPromoInit : MonoBehaviour {

	public GameObject Setup;

	void Awake ()
	{
		CrosspromoStatic.CurrentBundle = Setup.GetComponent<CrosspromoSetup>().BundleId;
		CrosspromoStatic.DebugOn = Setup.GetComponent<CrosspromoSetup>().DebugOn;
		if (CrosspromoStatic.DebugOn) {Debug.Log ("Настройки инициализированы: BundleId=" + CrosspromoStatic.CurrentBundle + "Отладка включена");}
	}
}
