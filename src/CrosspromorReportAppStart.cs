using UnityEngine;

public class CrosspromorReportAppStart : MonoBehaviour {

	private void Start(){
		gameObject.GetComponent<CrosspromoReports>().ReportApplicationStarted();
	}
}
