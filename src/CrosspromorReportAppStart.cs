using UnityEngine;
using System.Collections;

public class CrosspromorReportAppStart : MonoBehaviour {

	private IEnumerator Start(){
		// Unity does not order Start calls: a frame later CrosspromoReports has read its parameters.
		yield return null;
		// Requires CrosspromoReports on this same GameObject; otherwise GetComponent returns null.
		gameObject.GetComponent<CrosspromoReports>().ReportApplicationStarted();
	}
}
